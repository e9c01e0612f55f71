// Namespaces that files import but from which they use no member yet: PaintDotNet.Imaging.Text
// (the older Direct2D generation's IDeviceContext, and in part 013 MovePixelsTool.cs and
// ShapesToolBase.cs) and PaintDotNet.Types (the older Direct2D generation's generated proxy
// factories). Declared here so that the imports resolve; the types that belong in them will join
// them where callers come to need them.

namespace PaintDotNet.Imaging.Text
{
}

namespace PaintDotNet.Types
{
}
