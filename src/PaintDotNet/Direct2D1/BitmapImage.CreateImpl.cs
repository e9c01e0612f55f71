using PaintDotNet.Direct2D;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct3D;
using PaintDotNet.Imaging;
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class BitmapImage
    {
        /// <summary>
        /// Loads the source into a device bitmap and runs it through the processing pipeline: the
        /// alpha step the source's format needs, the conversion from the source's color context to
        /// the device context's, and premultiplying unless straight alpha was asked for. The
        /// caller keeps its own references to the source and its color context.
        /// </summary>
        private static IBitmapImage CreateImpl(
            IDeviceContext deviceContext,
            IBitmapSource source,
            IDeviceColorContext? sourceColorContext,
            BufferPrecision precision,
            BitmapImageOptions options)
        {
            ArgumentNullException.ThrowIfNull(deviceContext);
            ArgumentNullException.ThrowIfNull(source);

            if ((options & ~(allOptions | BitmapImageOptions.Premultiplied)) != 0)
            {
                throw ExceptionUtil.InvalidEnumArgumentException(options, nameof(options));
            }

            bool straightOutput = (options & BitmapImageOptions.UseStraightAlpha) != 0;
            bool takeAsPremultiplied = (options & BitmapImageOptions.Premultiplied) != 0;
            bool disableConversion = (options & BitmapImageOptions.DisableColorSpaceConversion) != 0;

            PixelFormat sourcePixelFormat = source.PixelFormat;
            AlphaMode sourceAlphaMode = sourcePixelFormat.GetDirect2DAlphaMode();
            bool isAlphaOnly = sourcePixelFormat == PixelFormats.Alpha8;

            // A device bitmap holds premultiplied or ignored alpha only, so a straight-alpha format
            // is loaded as its premultiplied twin, bytes unchanged; the pipeline below still knows
            // the values are straight.
            IDeviceImage? deviceBitmap;
            if (sourceAlphaMode == AlphaMode.Straight && !isAlphaOnly)
            {
                using IBitmapSource reinterpreted = CreateReinterpretedBitmap(source, GetPremultipliedPixelFormat(in sourcePixelFormat));
                deviceBitmap = TryCreateDeviceBitmap(deviceContext, reinterpreted);
            }
            else
            {
                deviceBitmap = TryCreateDeviceBitmap(deviceContext, source);
            }

            if (deviceBitmap is null)
            {
                throw new OutOfVideoMemoryException();
            }

            // With Premultiplied, straight values are taken as premultiplied as they stand, so no
            // alpha step runs on them.
            AlphaMode pixelsAlphaMode = sourceAlphaMode == AlphaMode.Straight && takeAsPremultiplied && !isAlphaOnly
                ? AlphaMode.Premultiplied
                : sourceAlphaMode;

            ImagePreProcessing preProcessing;
            ImagePostProcessing postProcessing = straightOutput ? ImagePostProcessing.None : ImagePostProcessing.Premultiply;
            if (isAlphaOnly)
            {
                preProcessing = ImagePreProcessing.AlphaToWhiteStraight;
            }
            else
            {
                switch (pixelsAlphaMode)
                {
                    case AlphaMode.Ignore:
                        // Opaque pixels are the same straight or premultiplied.
                        preProcessing = ImagePreProcessing.MakeOpaque;
                        postProcessing = ImagePostProcessing.None;
                        break;

                    case AlphaMode.Straight:
                        preProcessing = ImagePreProcessing.EnsurePrecisionOnly;
                        break;

                    case AlphaMode.Premultiplied:
                        preProcessing = ImagePreProcessing.UnPremultiply;
                        break;

                    default:
                        deviceBitmap.Dispose();
                        throw new UnsupportedPixelFormatException(sourcePixelFormat.GetName());
                }
            }

            IDeviceColorContext? dstColorContext = disableConversion ? null : GetColorContext(deviceContext);
            try
            {
                IDeviceImage processedImage = ProcessImage(
                    deviceContext,
                    dstColorContext,
                    deviceBitmap,
                    in sourcePixelFormat,
                    preProcessing,
                    sourceColorContext,
                    postProcessing,
                    precision);

                // Unless asked not to, the pipeline's output is kept on the device, so its steps
                // run once and not at every draw.
                if ((options & BitmapImageOptions.DoNotCache) == 0 && processedImage is DeviceEffect effect)
                {
                    int isCached = 1;
                    effect.SetValue(
                        unchecked((int)0x80000006),
                        DeviceEffectPropertyType.Boolean,
                        MemoryMarshal.AsBytes(new ReadOnlySpan<int>(in isCached)));
                }

                // The pixels are in the device's space once converted; otherwise they stay in the
                // source's (or, with no source context, are taken to be in the device's).
                IDeviceColorContext? imageColorContext = IsColorConversionRequired(dstColorContext, sourceColorContext)
                    ? dstColorContext!.CreateRef()
                    : (sourceColorContext ?? dstColorContext)?.CreateRef();

                AlphaMode alphaMode = straightOutput ? AlphaMode.Straight : AlphaMode.Premultiplied;
                return new BitmapImage(ref processedImage, ref imageColorContext, alphaMode);
            }
            finally
            {
                deviceBitmap.Dispose();
                dstColorContext?.Dispose();
            }
        }

        /// <summary>
        /// The premultiplied format with the same layout as a straight-alpha one.
        /// </summary>
        private static PixelFormat GetPremultipliedPixelFormat(in PixelFormat pixelFormat)
        {
            if (pixelFormat == PixelFormats.Bgra32)
            {
                return PixelFormats.Pbgra32;
            }
            else if (pixelFormat == PixelFormats.Rgba32)
            {
                return PixelFormats.Prgba32;
            }
            else if (pixelFormat == PixelFormats.Rgba64)
            {
                return PixelFormats.Prgba64;
            }
            else if (pixelFormat == PixelFormats.Rgba64Half)
            {
                return PixelFormats.Prgba64Half;
            }
            else if (pixelFormat == PixelFormats.Rgba128Float)
            {
                return PixelFormats.Prgba128Float;
            }
            else
            {
                throw new UnsupportedPixelFormatException(pixelFormat.GetName());
            }
        }

        /// <summary>
        /// Returns a new reference to an image with the given buffer precision: the image itself
        /// when the precision is left Unknown, else the image through a crop effect with no bounds
        /// (which passes every pixel unchanged) whose buffers have that precision.
        /// </summary>
        private static IDeviceImage EnsurePrecision(
            IDeviceContext deviceContext,
            IDeviceImage image,
            BufferPrecision precision)
        {
            if (precision == BufferPrecision.Unknown)
            {
                return image.CreateRef();
            }

            CropEffect effect = new(deviceContext);
            effect.Properties.Input.Set(image);
            effect.Properties.Precision.SetValue(precision);
            return effect;
        }
    }
}
