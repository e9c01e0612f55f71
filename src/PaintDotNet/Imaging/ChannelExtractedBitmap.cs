/*
 * Builds a one-channel bitmap holding the channel at channelIndex of a multi-channel source.
 * Create first checks that the requested output format has exactly one channel. It then fast-paths
 * four-channel sources of 128, 64 or 32 bits per pixel, and each requires output of 32, 16 or 8
 * bits. Every other source goes to CreateGenericNChannel, which maps the (channel count, channel
 * bytes) pair to concrete pixel types for CreateGenericNChannelImpl. Each path ends by casting the
 * typed result to the caller's output format.
 */
using System;

namespace PaintDotNet.Imaging
{
    internal static partial class ChannelExtractedBitmap
    {
        public static IBitmapSource Create(
            IBitmapSource source,
            int channelIndex,
            in PixelFormat outputPixelFormat)
        {
            PixelFormat sourcePixelFormat = source.PixelFormat;
            var sourceFormatInfo = sourcePixelFormat.GetInfoNoAddRef();
            var outputFormatInfo = outputPixelFormat.GetInfoNoAddRef();

            // This is checked first, so every later path can rely on the output having exactly one
            // channel and only has to compare bit sizes.
            if (outputFormatInfo.ChannelCount != 1)
            {
                throw new UnsupportedPixelFormatException("Output pixel format must have 1 channel");
            }

            // Only four-channel sources at 128, 64 or 32 bits get a fast path; other four-channel
            // depths and all other channel counts fall through to the generic path.
            if (sourceFormatInfo.ChannelCount == 4)
            {
                if (sourceFormatInfo.BitsPerPixel == 128)
                {
                    // If source is RGBA128 then output must be Alpha32
                    if (outputFormatInfo.BitsPerPixel != 32)
                    {
                        throw new UnsupportedPixelFormatException("If the element size of Source is 16 bytes per pixel, then the output must be 4 bytes per pixel");
                    }

                    // The output format only has to be one-channel and 32-bit, not exactly
                    // ColorAlpha32Float, so the typed bitmap is cast to it. The using declarations
                    // dispose typedSource and bitmap once the cast result has been produced.
                    using var typedSource = source.Cast<ColorRgba128Float>();
                    using var bitmap = new ImplXyzw128<ColorRgba128Float, ColorAlpha32Float>(typedSource, channelIndex);
                    return bitmap.Cast(outputPixelFormat);
                }
                else if (sourceFormatInfo.BitsPerPixel == 64)
                {
                    // If source is RGBA64 then output must be Alpha16
                    if (outputFormatInfo.BitsPerPixel != 16)
                    {
                        throw new UnsupportedPixelFormatException("If the element size of Source is 8 bytes per pixel, then the output must be 2 bytes per pixel");
                    }

                    using var typedSource = source.Cast<ColorRgba64>();
                    using var bitmap = new ImplXyzw64<ColorRgba64, ColorAlpha16>(typedSource, channelIndex);
                    return bitmap.Cast(outputPixelFormat);
                }
                else if (sourceFormatInfo.BitsPerPixel == 32)
                {
                    // If source is Rgba32 then output must be Alpha8
                    if (outputFormatInfo.BitsPerPixel != 8)
                    {
                        throw new UnsupportedPixelFormatException("If the element size of Source is 4 bytes per pixel, then the output must be 1 byte per pixel");
                    }

                    using var typedSource = source.Cast<ColorRgba32>();
                    using var bitmap = new ImplXyzw32<ColorRgba32, ColorAlpha8>(typedSource, channelIndex);
                    return bitmap.Cast(outputPixelFormat);
                }
            }

            // Reached for any channel count other than four, and for four-channel sources whose
            // bit depth matched none of the branches above.
            return CreateGenericNChannel(source, channelIndex, outputPixelFormat, sourceFormatInfo, outputFormatInfo);
        }

        private static IBitmapSource CreateGenericNChannel(
            IBitmapSource source,
            int channelIndex,
            in PixelFormat outputPixelFormat,
            IPixelFormatInfo sourceFormatInfo,
            IPixelFormatInfo outputFormatInfo)
        {
            // We've already fast-pathed RGBA128 => Alpha32,
            // RGBA64 => Alpha16, and RGBA32 => Alpha8
            //
            // Beyond those fast paths, only some limited generic N channel paths are supported.

            int outputPixelChannelCount = sourceFormatInfo.ChannelCount;
            // outputPixelChannelCount is really the source's channel count. The per-channel width
            // comes from the one-channel output format, so every source channel must have that
            // width.
            int outputPixelChannelBits = outputFormatInfo.BitsPerPixel;

            // Rejects channel widths that are not whole bytes, and sources whose size is not
            // channel count times that width. For example, RGB24 with 8-bit output gives 24 == 3 *
            // 8 and passes. A 48-bit three-channel source with 8-bit output gives 48 != 24 and
            // throws.
            if ((outputPixelChannelBits % 8) != 0 ||
                sourceFormatInfo.BitsPerPixel != outputPixelChannelCount * outputPixelChannelBits)
            {
                throw new AggregateException(
                    new UnsupportedPixelFormatException(source.PixelFormat),
                    new UnsupportedPixelFormatException(in outputPixelFormat));
            }

            int outputPixelChannelBytes = outputPixelChannelBits / 8;

            // The pair picks the concrete source and output types; for the RGB24 example, (3, 1)
            // selects ColorRgb24 and ColorAlpha8. Five channels are accepted only at 1 or 2 bytes,
            // and unlisted pairs such as (5, 4) reach the throwing default arm.
            var result = (outputPixelChannelCount, outputPixelChannelBytes) switch
            {
                (4, 4) => CreateGenericNChannelImpl<ColorRgba128Float, ColorAlpha32Float>(source, channelIndex, outputPixelFormat),
                (3, 4) => CreateGenericNChannelImpl<ColorRgb96Float, ColorAlpha32Float>(source, channelIndex, outputPixelFormat),
                (2, 4) => CreateGenericNChannelImpl<ColorGenericXY64Float, ColorAlpha32Float>(source, channelIndex, outputPixelFormat),
                (1, 4) => CreateGenericNChannelImpl<ColorAlpha32Float, ColorAlpha32Float>(source, channelIndex, outputPixelFormat),

                (5, 2) => CreateGenericNChannelImpl<ColorCmyka80, ColorAlpha16>(source, channelIndex, outputPixelFormat),

                (4, 2) => CreateGenericNChannelImpl<ColorRgba64, ColorAlpha16>(source, channelIndex, outputPixelFormat),
                (3, 2) => CreateGenericNChannelImpl<ColorRgb48, ColorAlpha16>(source, channelIndex, outputPixelFormat),
                (2, 2) => CreateGenericNChannelImpl<ColorGenericXY32, ColorAlpha16>(source, channelIndex, outputPixelFormat),
                (1, 2) => CreateGenericNChannelImpl<ColorAlpha16, ColorAlpha16>(source, channelIndex, outputPixelFormat),

                (5, 1) => CreateGenericNChannelImpl<ColorCmyka40, ColorAlpha8>(source, channelIndex, outputPixelFormat),

                (4, 1) => CreateGenericNChannelImpl<ColorRgba32, ColorAlpha8>(source, channelIndex, outputPixelFormat),
                (3, 1) => CreateGenericNChannelImpl<ColorRgb24, ColorAlpha8>(source, channelIndex, outputPixelFormat),
                (2, 1) => CreateGenericNChannelImpl<ColorGenericXY16, ColorAlpha8>(source, channelIndex, outputPixelFormat),
                (1, 1) => CreateGenericNChannelImpl<ColorAlpha8, ColorAlpha8>(source, channelIndex, outputPixelFormat),

                _ => throw new AggregateException(
                               new UnsupportedPixelFormatException(source.PixelFormat),
                               new UnsupportedPixelFormatException(in outputPixelFormat))
            };

            return result;
        }

        /// <summary>
        /// Casts the source to the chosen N-channel type and wraps it in ImplGenericNChannel with
        /// channelIndex. It returns that wrapper cast to the requested format, and both
        /// intermediates are disposed on return.
        /// </summary>
        private static IBitmapSource CreateGenericNChannelImpl<TPixelSourceN, TPixelOutput1>(
            IBitmapSource source,
            int channelIndex,
            in PixelFormat outputPixelFormat)
            where TPixelSourceN : unmanaged, INaturalPixelInfo
            where TPixelOutput1 : unmanaged, INaturalPixelInfo
        {
            using (var typedSource = source.Cast<TPixelSourceN>())
            using (var bitmap = new ImplGenericNChannel<TPixelSourceN, TPixelOutput1>(typedSource, channelIndex))
            {
                return bitmap.Cast(outputPixelFormat);
            }
        }
    }
}
