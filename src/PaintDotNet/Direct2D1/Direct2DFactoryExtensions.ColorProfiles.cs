using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Direct2D1
{
    public static partial class Direct2DFactoryExtensions
    {
        /// <summary>
        /// Converts colors from one color profile to another. The conversion is the imaging
        /// factory's color transform, run on the CPU; the Direct2D factory only names the caller's
        /// context.
        /// </summary>
        internal static void ConvertColors(
            this IDirect2DFactory factory,
            ReadOnlySpan<ColorRgba128Float> sourceColors,
            IColorProfile sourceProfile,
            Span<ColorRgba128Float> destinationColors,
            IColorProfile destinationProfile)
        {
            using IImagingFactory imagingFactory = ImagingFactory.CreateRef();
            imagingFactory.ConvertColors(sourceColors, sourceProfile, destinationColors, destinationProfile);
        }

        /// <summary>
        /// Creates a bitmap source that converts <paramref name="source"/> from one color profile to
        /// another, producing <typeparamref name="TPixel"/> pixels. The transform is the imaging
        /// factory's color transform, evaluated lazily when pixels are read; the pixel type carries
        /// the output's alpha mode, so <paramref name="destinationAlphaMode"/>,
        /// <paramref name="precision"/> and <paramref name="bufferEdgeLog2"/> (which size Direct2D's
        /// working buffers) are not needed by this transform.
        /// </summary>
        internal static IBitmapSource<TPixel> CreateColorConverter<TPixel>(
            this IDirect2DFactory factory,
            IBitmapSource source,
            IColorProfile sourceProfile,
            IColorProfile destinationProfile,
            AlphaMode? destinationAlphaMode = null,
            BufferPrecision precision = BufferPrecision.Float32,
            int bufferEdgeLog2 = DefaultBufferEdgeLog2)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(factory);
            Validate.IsNotNull(source);

            using IImagingFactory imagingFactory = ImagingFactory.CreateRef();
            return imagingFactory.CreateColorTransformedBitmap<TPixel>(source, sourceProfile, destinationProfile);
        }
    }
}
