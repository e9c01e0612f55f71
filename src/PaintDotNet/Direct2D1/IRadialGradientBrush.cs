/*
 * Gradient brush whose colors spread outward from Center across an ellipse of RadiusX by RadiusY;
 * GradientOriginOffset shifts the gradient's origin relative to that center.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1RadialGradientBrush"/>.
/// </summary>
[NativeInterface<ID2D1RadialGradientBrush>]
public interface IRadialGradientBrush
    : IGradientBrush
{
    Point2Float Center { get; set; }

    Point2Float GradientOriginOffset { get; set; }

    float RadiusX { get; set; }

    float RadiusY { get; set; }
}
