// Namespaces that files of parts 018 and 021 import but from which they use no member yet
// (IEffectDocumentInfo and ISupportBitmapEffectRenderer import PaintDotNet.Effects.Rendering; the
// mosaic shader imports PaintDotNet.Rendering.Scheduling). Declared here so those imports resolve.

namespace PaintDotNet.Effects.Rendering
{
}

namespace PaintDotNet.Rendering.Scheduling
{
}
