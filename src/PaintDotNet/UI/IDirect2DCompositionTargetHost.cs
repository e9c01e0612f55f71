using PaintDotNet.Rendering;

namespace PaintDotNet.UI;

/// <summary>
/// The window side of a Direct2DCompositionTarget: the mapping between device pixels and the
/// target's coordinates, and the place invalidated areas are reported to so they are drawn again.
/// </summary>
internal interface IDirect2DCompositionTargetHost
{
    Matrix3x2Double MatrixFromDevice { get; }

    Matrix3x2Double MatrixToDevice { get; }

    /// <summary>
    /// An infinite rectangle means the whole target.
    /// </summary>
    void NotifyInvalidated(RectDouble targetBounds);
}
