using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1RoundedRectangleGeometry"/>.
/// </summary>
[NativeInterface<ID2D1RoundedRectangleGeometry>]
public interface IRoundedRectangleGeometry
    : IGeometry
{
    /// <summary>
    /// Get-only: the rounded rectangle is fixed once the geometry exists.
    /// </summary>
    RoundedRect RoundedRect { get; }
}
