// The older Direct2D generation's IDeviceContext (Direct2D/IDeviceContext.cs), and in part 013
// MovePixelsTool.cs and ShapesToolBase.cs, import PaintDotNet.Imaging.Text but use no member of it
// yet. Declared here so that the import resolves; the types that belong in it will join it where
// callers come to need them.

namespace PaintDotNet.Imaging.Text
{
}
