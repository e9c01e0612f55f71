/*
 * Builds a bitmap in the same pixel format as a multi-channel source, but with the channel at
 * channelIndex taken from a separate one-channel channelSource. Create requires channelSource to
 * have one channel, then fast-paths four-channel sources of 128, 64 or 32 bits per pixel with
 * channel sources of 32, 16 or 8 bits. Other sources go to CreateGenericNChannel, which reads the
 * channel width from channelSource. It checks that every source channel has that width and maps
 * the (channel count, bytes) pair to concrete pixel types. Each path casts its result back to the
 * source's own pixel format.
 */
using System;

namespace PaintDotNet.Imaging
{
    internal static partial class ChannelReplacedBitmap
    {
        public static IBitmapSource Create(
            IBitmapSource source,
            int channelIndex,
            IBitmapSource channelSource)
        {
            PixelFormat sourcePixelFormat = source.PixelFormat;
            var sourceFormatInfo = sourcePixelFormat.GetInfoNoAddRef();
            var channelFormatInfo = channelSource.PixelFormat.GetInfoNoAddRef();

            // Only the channel source is restricted here; the main source's layout is checked
            // separately on each path below.
            if (channelFormatInfo.ChannelCount != 1)
            {
                throw new UnsupportedPixelFormatException("Channel source must have 1 channel");
            }

            // Only four-channel sources at 128, 64 or 32 bits get a fast path; every other layout
            // falls through to CreateGenericNChannel.
            if (sourceFormatInfo.ChannelCount == 4)
            {
                if (sourceFormatInfo.BitsPerPixel == 128)
                {
                    // If source is Rgba128 then channel source must be Alpha32
                    if (channelFormatInfo.BitsPerPixel != 32)
                    {
                        throw new UnsupportedPixelFormatException("If the element size of Source is 16 bytes per pixel, then the element size of ChannelSource must be 4 bytes per pixel");
                    }

                    using var typedSource = source.Cast<ColorRgba128Float>();
                    // Both inputs are cast to matching typed sources before being combined. All
                    // three locals are disposed on return, leaving only the cast result with the
                    // caller.
                    using var typedChannelSource = channelSource.Cast<ColorAlpha32Float>();
                    using var bitmap = new ImplXyzw128<ColorRgba128Float, ColorAlpha32Float>(typedSource, channelIndex, typedChannelSource);
                    // Unlike channel extraction, the result keeps the source's pixel format rather
                    // than the channel source's.
                    return bitmap.Cast(source.PixelFormat);
                }
                else if (sourceFormatInfo.BitsPerPixel == 64)
                {
                    // If source is Rgba64 then channel source must be Alpha16
                    if (channelFormatInfo.BitsPerPixel != 16)
                    {
                        throw new UnsupportedPixelFormatException("If the element size of Source is 8 bytes per pixel, then the element size of ChannelSource must be 2 bytes per pixel");
                    }

                    using var typedSource = source.Cast<ColorRgba64>();
                    using var typedChannelSource = channelSource.Cast<ColorAlpha16>();
                    using var bitmap = new ImplXyzw64<ColorRgba64, ColorAlpha16>(typedSource, channelIndex, typedChannelSource);
                    return bitmap.Cast(source.PixelFormat);
                }
                else if (sourceFormatInfo.BitsPerPixel == 32)
                {
                    // If source is Rgba32 then channel source must be Alpha8
                    if (channelFormatInfo.BitsPerPixel != 8)
                    {
                        throw new UnsupportedPixelFormatException("If the element size of Source is 4 bytes per pixel, then the element size of ChannelSource must be 1 byte per pixel");
                    }

                    using var typedSource = source.Cast<ColorRgba32>();
                    using var typedChannelSource = channelSource.Cast<ColorAlpha8>();
                    using var bitmap = new ImplXyzw32<ColorRgba32, ColorAlpha8>(typedSource, channelIndex, typedChannelSource);
                    return bitmap.Cast(source.PixelFormat);
                }
            }

            // Taken for every source without four channels, and for four-channel sources at any
            // other bit depth.
            return CreateGenericNChannel(source, channelIndex, channelSource, sourceFormatInfo, channelFormatInfo);
        }

        private static IBitmapSource CreateGenericNChannel(
            IBitmapSource source,
            int channelIndex,
            IBitmapSource channelSource,
            IPixelFormatInfo sourceFormatInfo,
            IPixelFormatInfo channelFormatInfo)
        {
            // We've already fast-pathed RGBA128 => Alpha32,
            // RGBA64 => Alpha16, and RGBA32 => Alpha8
            //
            // Beyond those fast paths, only some limited generic N channel paths are supported.

            int outputPixelChannelCount = sourceFormatInfo.ChannelCount;
            // The replacement channel must be as wide as each source channel, so the width is read
            // from the one-channel channelSource.
            int outputPixelChannelBits = channelFormatInfo.BitsPerPixel;

            // For example, a five-channel 80-bit source with a 16-bit channel source gives 80 == 5
            // * 16 and passes. A 12-bit channel source fails the whole-byte check instead.
            if ((outputPixelChannelBits % 8) != 0 ||
                sourceFormatInfo.BitsPerPixel != outputPixelChannelCount * outputPixelChannelBits)
            {
                // Either input could be the mismatched one, so both formats are reported together.
                throw new AggregateException(
                    new UnsupportedPixelFormatException(source.PixelFormat),
                    new UnsupportedPixelFormatException(channelSource.PixelFormat));
            }

            int outputPixelChannelBytes = outputPixelChannelBits / 8;

            // For the five-channel example the pair is (5, 2), which selects ColorCmyka80 and
            // ColorAlpha16. An unlisted pair, such as (6, 1), throws from the default arm.
            var result = (outputPixelChannelCount, outputPixelChannelBytes) switch
            {
                (4, 4) => CreateGenericNChannelImpl<ColorRgba128Float, ColorAlpha32Float>(source, channelIndex, channelSource),
                (3, 4) => CreateGenericNChannelImpl<ColorRgb96Float, ColorAlpha32Float>(source, channelIndex, channelSource),
                (2, 4) => CreateGenericNChannelImpl<ColorGenericXY64Float, ColorAlpha32Float>(source, channelIndex, channelSource),
                (1, 4) => CreateGenericNChannelImpl<ColorAlpha32Float, ColorAlpha32Float>(source, channelIndex, channelSource),

                (5, 2) => CreateGenericNChannelImpl<ColorCmyka80, ColorAlpha16>(source, channelIndex, channelSource),

                (4, 2) => CreateGenericNChannelImpl<ColorRgba64, ColorAlpha16>(source, channelIndex, channelSource),
                (3, 2) => CreateGenericNChannelImpl<ColorRgb48, ColorAlpha16>(source, channelIndex, channelSource),
                (2, 2) => CreateGenericNChannelImpl<ColorGenericXY32, ColorAlpha16>(source, channelIndex, channelSource),
                (1, 2) => CreateGenericNChannelImpl<ColorAlpha16, ColorAlpha16>(source, channelIndex, channelSource),

                (5, 1) => CreateGenericNChannelImpl<ColorCmyka40, ColorAlpha8>(source, channelIndex, channelSource),

                (4, 1) => CreateGenericNChannelImpl<ColorRgba32, ColorAlpha8>(source, channelIndex, channelSource),
                (3, 1) => CreateGenericNChannelImpl<ColorRgb24, ColorAlpha8>(source, channelIndex, channelSource),
                (2, 1) => CreateGenericNChannelImpl<ColorGenericXY16, ColorAlpha8>(source, channelIndex, channelSource),
                (1, 1) => CreateGenericNChannelImpl<ColorAlpha8, ColorAlpha8>(source, channelIndex, channelSource),

                _ => throw new AggregateException(
                               new UnsupportedPixelFormatException(source.PixelFormat),
                               new UnsupportedPixelFormatException(channelSource.PixelFormat))
            };

            return result;
        }

        /// <summary>
        /// Casts both inputs to the chosen pixel types, combines them in ImplGenericNChannel and
        /// returns the result in the source's own format. The three intermediate objects are
        /// disposed on return.
        /// </summary>
        private static IBitmapSource CreateGenericNChannelImpl<TPixelSourceN, TPixelChannel1>(
            IBitmapSource source,
            int channelIndex,
            IBitmapSource channelSource)
            where TPixelSourceN : unmanaged, INaturalPixelInfo
            where TPixelChannel1 : unmanaged, INaturalPixelInfo
        {
            using (var typedSource = source.Cast<TPixelSourceN>())
            using (var typedChannelSource = channelSource.Cast<TPixelChannel1>())
            using (var bitmap = new ImplGenericNChannel<TPixelSourceN, TPixelChannel1>(typedSource, channelIndex, typedChannelSource))
            {
                return bitmap.Cast(source.PixelFormat);
            }
        }
    }
}
