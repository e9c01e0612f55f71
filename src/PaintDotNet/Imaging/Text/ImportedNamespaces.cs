namespace PaintDotNet.Imaging.Text
{
    // Imported by the older Direct2D generation's IDeviceContext, MovePixelsTool and ShapesToolBase,
    // which use no member of it yet.
}

namespace PaintDotNet.Types
{
    // Imported by the older Direct2D generation's generated proxy factories, which use no member of it yet.
}
