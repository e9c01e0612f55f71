using System;

namespace PaintDotNet.Imaging;

internal partial class PdnImagingFactory
{
    private sealed partial class WicColorTransformedBitmap
    {
        /// <summary>
        /// The WIC colour transform of the source (first converted to 64-bit RGBA when WIC's
        /// transform cannot read its format), built per thread as the format converter is. A
        /// missing context means the pixel format's default one. The references the per-thread
        /// outputs are built from are kept until the transform is disposed.
        /// </summary>
        private static IBitmapSource CreateOutput(
            IImagingFactory innerFactory,
            IBitmapSource source,
            IColorContext? sourceColorContext,
            IColorContext? dstColorContext,
            PixelFormat dstPixelFormat)
        {
            var innerFactoryRef = innerFactory.CreateRef();
            var compatibleSourceRef = EnsureWicColorTransformerCompatibleFormat(source);
            var sourceColorContextRef = (sourceColorContext ?? source.PixelFormat.GetDefaultColorContextNoAddRef()).CreateRef<IColorContext>();
            var dstColorContextRef = (dstColorContext ?? dstPixelFormat.GetDefaultColorContextNoAddRef()).CreateRef<IColorContext>();

            return new PerThreadBitmapSourceTransform(
                source,
                () => innerFactoryRef.CreateColorTransformedBitmap(
                    compatibleSourceRef,
                    sourceColorContextRef,
                    dstColorContextRef,
                    in dstPixelFormat),
                [
                    innerFactoryRef,
                    compatibleSourceRef,
                    sourceColorContextRef,
                    dstColorContextRef,
                ]);
        }

        /// <summary>
        /// The formats WIC's colour transform reads: 8- and 16-bit gray, the 24- and 32-bit BGR(A)
        /// and RGB layouts, 48-bit RGB/BGR, 64-bit RGBA/BGRA and the 32- and 64-bit CMYK ones.
        /// </summary>
        private static bool IsWicColorTransformerCompatibleFormat(in PixelFormat pixelFormat)
        {
            return pixelFormat == PixelFormats.Gray8
                || pixelFormat == PixelFormats.Gray16
                || pixelFormat == PixelFormats.Bgr24
                || pixelFormat == PixelFormats.Rgb24
                || pixelFormat == PixelFormats.Bgr32
                || pixelFormat == PixelFormats.Bgra32
                || pixelFormat == PixelFormats.Pbgra32
                || pixelFormat == PixelFormats.Bgr48
                || pixelFormat == PixelFormats.Rgb48
                || pixelFormat == PixelFormats.Rgba64
                || pixelFormat == PixelFormats.Bgra64
                || pixelFormat == PixelFormats.Cmyk32
                || pixelFormat == PixelFormats.Cmyk64;
        }
    }
}
