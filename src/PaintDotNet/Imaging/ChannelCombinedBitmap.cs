/*
 * Builds a multi-channel bitmap source from several single-channel sources, one per output
 * channel. Create checks the channel count, the bits per channel and the sizes against the
 * requested pixel format. It then maps the channel count and bytes per channel to a pair of pixel
 * types and calls CreateImpl. CreateImpl casts each input to the single-channel type, builds the
 * combining Impl from them, and casts that to the requested format.
 */
using System.Runtime.InteropServices;

namespace PaintDotNet.Imaging
{
    internal static partial class ChannelCombinedBitmap
    {
        /// <summary>
        /// Example: a format with 4 channels and 128 bits per pixel needs four 32-bit
        /// single-channel inputs, which selects the (4, 4) case, ColorRgba128Float built from
        /// ColorAlpha32Float.
        /// </summary>
        public static IBitmapSource Create(in PixelFormat pixelFormat, params ReadOnlySpan<IBitmapSource> channelSources)
        {
            var outputPixelFormatInfo = pixelFormat.GetInfoNoAddRef();

            // 1. verify that the # of channels provided matches what the output pixel format expects
            var outputChannelCount = outputPixelFormatInfo.ChannelCount;
            if (channelSources.Length != outputChannelCount)
            {
                throw new ArgumentException($"The number of channels ({channelSources.Length}) must match the output pixel format's channel count ({outputChannelCount})", nameof(channelSources));
            }

            // 2. verify that we can pack evenly in the output pixel format
            var outputPixelBpp = outputPixelFormatInfo.BitsPerPixel;
            // For example, 3 channels in a 32-bit format give 32 % 3 != 0 and are rejected.
            if ((outputPixelBpp % outputChannelCount) != 0)
            {
                throw new UnsupportedPixelFormatException(in pixelFormat);
            }

            // 3. verify that all channel sources match the expected BPP
            var expectedChannelBpp = outputPixelBpp / outputChannelCount;
            // Each channel must be a whole number of bytes; 4 channels in 16 bits would give 4
            // bits each and are rejected.
            if ((expectedChannelBpp % 8) != 0)
            {
                throw new UnsupportedPixelFormatException(in pixelFormat);
            }

            // The first channel's size is the reference; at index 0 the loop compares it with
            // itself.
            var combinedSize = channelSources[0].Size;
            for (int i = 0; i < channelSources.Length; ++i)
            {
                var channelSource = channelSources[i];
                var channelSourcePixelFormat = channelSource.PixelFormat;
                var channelSourcePixelFormatInfo = channelSourcePixelFormat.GetInfoNoAddRef();

                if (channelSourcePixelFormatInfo.ChannelCount != 1)
                {
                    throw new UnsupportedPixelFormatException($"Channel {i} must have 1 channel, but has {channelSourcePixelFormatInfo.ChannelCount}");
                }

                if (channelSourcePixelFormatInfo.BitsPerPixel != expectedChannelBpp)
                {
                    throw new UnsupportedPixelFormatException($"Channel {i} must have {expectedChannelBpp} bits per pixel, but has {channelSourcePixelFormatInfo.BitsPerPixel}");
                }

                if (channelSource.Size != combinedSize)
                {
                    throw new ArgumentException($"Channel {i} size ({channelSource.Size}) must match the first channel's size ({combinedSize})", nameof(channelSources));
                }
            }


            var expectedChannelSizeBytes = expectedChannelBpp / 8;

            // Five channels are supported only at 1 or 2 bytes each, as CMYK plus alpha. Any pair
            // not listed throws.
            IBitmapSource outputSource =
                (outputChannelCount, expectedChannelSizeBytes) switch
                {
                    (4, 4) => CreateImpl<ColorRgba128Float, ColorAlpha32Float>(pixelFormat, channelSources),
                    (3, 4) => CreateImpl<ColorRgb96Float, ColorAlpha32Float>(pixelFormat, channelSources),
                    (2, 4) => CreateImpl<ColorGenericXY64Float, ColorAlpha32Float>(pixelFormat, channelSources),
                    (1, 4) => CreateImpl<ColorAlpha32Float, ColorAlpha32Float>(pixelFormat, channelSources),

                    (4, 2) => CreateImpl<ColorRgba64, ColorAlpha16>(pixelFormat, channelSources),
                    (3, 2) => CreateImpl<ColorRgb48, ColorAlpha16>(pixelFormat, channelSources),
                    (2, 2) => CreateImpl<ColorGenericXY32, ColorAlpha16>(pixelFormat, channelSources),
                    (1, 2) => CreateImpl<ColorAlpha16, ColorAlpha16>(pixelFormat, channelSources),

                    (4, 1) => CreateImpl<ColorRgba32, ColorAlpha8>(pixelFormat, channelSources),
                    (3, 1) => CreateImpl<ColorRgb24, ColorAlpha8>(pixelFormat, channelSources),
                    (2, 1) => CreateImpl<ColorGenericXY16, ColorAlpha8>(pixelFormat, channelSources),
                    (1, 1) => CreateImpl<ColorAlpha8, ColorAlpha8>(pixelFormat, channelSources),

                    (5, 2) => CreateImpl<ColorCmyka80, ColorAlpha16>(pixelFormat, channelSources),
                    (5, 1) => CreateImpl<ColorCmyka40, ColorAlpha8>(pixelFormat, channelSources),

                    _ => throw new UnsupportedPixelFormatException(in pixelFormat)
                };

            return outputSource;
        }

        /// <summary>
        /// Each Cast call yields a new source that is held in a rented array; passing true to
        /// RentedArray is meant to clear it.
        /// </summary>
        private static IBitmapSource CreateImpl<TPixelOutputN, TPixelChannel1>(in PixelFormat pixelFormat, ReadOnlySpan<IBitmapSource> channelSources)
            where TPixelOutputN : unmanaged, INaturalPixelInfo
            where TPixelChannel1 : unmanaged, INaturalPixelInfo
        {
            using var channelsArrayDisposer = new RentedArray<IBitmapSource<TPixelChannel1>>(channelSources.Length, true);

            for (int i = 0; i < channelSources.Length; ++i)
            {
                channelsArrayDisposer[i] = channelSources[i].Cast<TPixelChannel1>();
            }

            var channelsSpan = channelsArrayDisposer.Span;
            // The using disposes this Impl reference when the method returns, after Cast has
            // produced the returned source from it.
            using var outputSourceDisposer = new Impl<TPixelOutputN, TPixelChannel1>(channelsSpan);

            // Each cast input is disposed as soon as Impl has been constructed from the span.
            for (int i = 0; i < channelsArrayDisposer.Length; ++i)
            {
                channelsArrayDisposer[i].Dispose();
            }

            return outputSourceDisposer.Cast(in pixelFormat);
        }
    }
}
