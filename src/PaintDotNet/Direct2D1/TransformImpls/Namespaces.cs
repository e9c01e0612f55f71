namespace PaintDotNet.Direct2D1.TransformImpls
{
    // Imported by GammaTransferEffect2, which takes nothing from it yet.
}

namespace PaintDotNet.Direct2D1.Extensions
{
    // Imported by AlphaMaskEffect2 and other effects, which take nothing from it yet.
}

// BufferedDirect2DColorTransformedBitmap names this by an alias and takes nothing from it.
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
