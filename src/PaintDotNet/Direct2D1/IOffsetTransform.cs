using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1OffsetTransform"/>.
/// </summary>
[NativeInterface<ID2D1OffsetTransform>]
public interface IOffsetTransform
    : ITransformNode,
      IInternalImpl
{
    /// <summary>
    /// Integer offset, so the transform shifts by whole pixels only.
    /// </summary>
    Point2Int32 Offset { get; set; }
}
