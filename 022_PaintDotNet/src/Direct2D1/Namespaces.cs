// Namespaces that files of the effects import but take nothing from yet (GammaTransferEffect2
// imports TransformImpls; AlphaMaskEffect2 and others import Extensions). Declaring them lets those
// using directives resolve; types that belong in them go here when a caller needs one.

namespace PaintDotNet.Direct2D1.TransformImpls
{
}

namespace PaintDotNet.Direct2D1.Extensions
{
}

// BufferedDirect2DColorTransformedBitmap (part 022) names this by an alias and takes nothing from it.
namespace PaintDotNet.Direct2D1.ColorManagement2
{
}
