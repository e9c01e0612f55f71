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

// PixelSwizzleTransform.29.cs imports this and takes nothing from it.
namespace PaintDotNet.ComputeSharpInterop
{
}

// PixelSwizzleTransform.62.cs imports this shader-library namespace and takes nothing from it.
namespace ComputeSharp.D2D1.Effects
{
}

// HlslTransform.Generated.cs imports this shader-library namespace and takes nothing from it.
namespace ComputeSharp.D2D1.Extensions
{
}
