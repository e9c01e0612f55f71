using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

// The narrowing from the double-precision ellipse that the drawing-context extensions cast to
// before forwarding to the device (center and radii to single precision).
public partial struct Ellipse
{
    public static explicit operator Ellipse(EllipseDouble ellipse) =>
        new Ellipse((Point2Float)ellipse.Center, (float)ellipse.RadiusX, (float)ellipse.RadiusY);
}
