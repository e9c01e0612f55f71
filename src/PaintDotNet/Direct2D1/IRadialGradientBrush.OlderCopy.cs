/*
 * Declares a gradient brush drawn over an ellipse set by Center, RadiusX and RadiusY;
 * GradientOriginOffset moves the gradient's origin relative to Center.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd906ac-12e2-11dc-9fed-001143a055f9")]
    public interface IRadialGradientBrush
        : IGradientBrush
    {
        Point2Float Center { get; set; }

        Point2Float GradientOriginOffset { get; set; }

        float RadiusX { get; set; }

        float RadiusY { get; set; }
    }
}
