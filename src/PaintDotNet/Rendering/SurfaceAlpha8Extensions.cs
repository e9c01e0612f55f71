/*
 * Multiplies the values of an 8-bit alpha surface, either pixel by pixel by a same-size mask or by
 * one constant. The work goes to pixel kernels, which receive each surface's own stride.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal static class SurfaceAlpha8Extensions
    {
        public static unsafe void Multiply(this ISurface<ColorAlpha8> surface, ISurface<ColorAlpha8> mask)
        {
            var size = surface.Size();

            // The kernel walks both buffers with one shared size, so the sizes must match.
            if (size != mask.Size())
            {
                ExceptionUtil.ThrowArgumentException("surface.Size() != mask.Size()");
            }

            PixelKernels.MultiplyAlpha8ByAlpha8(surface.Scan0, size, surface.Stride, mask.Scan0, mask.Stride);
        }

        public static unsafe void MultiplyByConst(this ISurface<ColorAlpha8> surface, byte alpha)
        {
            PixelKernels.MultiplyAlpha8ByConst(surface.Scan0, surface.Size(), surface.Stride, alpha);
        }
    }
}
