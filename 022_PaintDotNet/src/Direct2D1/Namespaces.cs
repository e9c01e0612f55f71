// Namespaces that files of the effects import but take nothing from yet (GammaTransferEffect2
// imports TransformImpls; AlphaMaskEffect2 and others import Extensions). Declaring them lets those
// using directives resolve; types that belong in them go here when a caller needs one.

namespace PaintDotNet.Direct2D1.TransformImpls
{
}

namespace PaintDotNet.Direct2D1.Extensions
{
}
