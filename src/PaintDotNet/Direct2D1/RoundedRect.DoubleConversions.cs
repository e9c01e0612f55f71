using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

// The narrowing from the double-precision rounded rectangle that the drawing-context extensions
// cast to before forwarding to the device (through RoundedRectFloat).
public partial struct RoundedRect
{
    public static explicit operator RoundedRect(RoundedRectDouble rect) => (RoundedRectFloat)rect;
}
