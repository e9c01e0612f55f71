using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Where each channel of a pixel type lies within the pixel's bytes, as the imaging factory's own
/// pixel format infos read it (from the default value: the ranges follow from the type alone).
/// The channels are the same size and stored one after another: red, green, blue in the order of
/// the type's layout (blue first for the Bgr types), then alpha; for the CMYK types cyan, magenta,
/// yellow and black take the red, green, blue and alpha places, in that order. A channel the type
/// does not have (alpha of an opaque type) has an empty range.
/// </summary>
internal readonly struct IPixelOperations<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    public PixelChannelByteRange RedRange => GetRange(IsBgrOrder ? 2 : 0);

    public PixelChannelByteRange GreenRange => GetRange(1);

    public PixelChannelByteRange BlueRange => GetRange(IsBgrOrder ? 0 : 2);

    public PixelChannelByteRange AlphaRange => IsCmyk || default(TPixel).SupportsTransparency
        ? GetRange(3)
        : default;

    private static bool IsCmyk => typeof(TPixel).Name.StartsWith("ColorCmyk", StringComparison.Ordinal);

    private static bool IsBgrOrder
    {
        get
        {
            if (default(TPixel) is IRgbaPixelInfo rgbaPixelInfo)
            {
                return rgbaPixelInfo.RgbaFormat.GetComponentOrder() == RgbComponentOrder.Bgr;
            }

            // The three-channel types (ColorBgr24, ColorBgr32, ColorBgr48) name their order.
            string name = typeof(TPixel).Name;
            return name.StartsWith("ColorBgr", StringComparison.Ordinal) || name.StartsWith("ColorPbgr", StringComparison.Ordinal);
        }
    }

    private static unsafe PixelChannelByteRange GetRange(int channelIndex)
    {
        int channelCount = Math.Max(default(TPixel).ChannelCount, 1);
        int channelSize = sizeof(TPixel) / Math.Max(channelCount, IsCmyk ? 4 : 3);
        int start = channelIndex * channelSize;
        return start + channelSize <= sizeof(TPixel)
            ? new PixelChannelByteRange(start, channelSize)
            : default;
    }
}

/// <summary>
/// A run of bytes within one pixel: the start and the length of a channel.
/// </summary>
internal readonly struct PixelChannelByteRange
{
    public PixelChannelByteRange(int start, int length)
    {
        this.Start = start;
        this.Length = length;
    }

    public int Start { get; }

    public int Length { get; }

    public Range AsRange() => new Range(this.Start, this.Start + this.Length);
}
