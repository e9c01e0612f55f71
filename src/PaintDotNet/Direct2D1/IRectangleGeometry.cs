using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1RectangleGeometry"/>.
/// </summary>
[NativeInterface<ID2D1RectangleGeometry>]
public interface IRectangleGeometry
    : IGeometry
{
    /// <summary>
    /// Get-only: the rectangle is fixed once the geometry exists.
    /// </summary>
    RectFloat Rect { get; }
}
