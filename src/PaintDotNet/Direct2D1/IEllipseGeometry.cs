/*
 * Declares an ellipse geometry that exposes the ellipse it was built from.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1EllipseGeometry>]
public unsafe interface IEllipseGeometry
    : IGeometry
{
    Ellipse Ellipse { get; }
}
