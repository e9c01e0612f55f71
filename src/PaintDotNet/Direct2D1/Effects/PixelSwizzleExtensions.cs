namespace PaintDotNet.Direct2D1.Effects;

public static class PixelSwizzleExtensions
{
    /// <summary>
    /// Gets the output channel of a pixel after applying a swizzle transform.
    /// </summary>
    /// <param name="swizzle">The swizzle transform.</param>
    /// <param name="inputChannel">The input channel to use.</param>
    /// <returns>
    /// The resulting channel selection that shows where <paramref name="inputChannel"/> ends up
    /// after applying the transformation given with <paramref name="swizzle"/>.
    /// </returns>
    public static ChannelSelector GetOutputChannel(
        this PixelSwizzle swizzle,
        ChannelSelector inputChannel)
    {
        //
        // 2 bits per channel selector
        //

        int inputChannelBitShift = (int)inputChannel * 2;
        uint bitOffset = 3u << inputChannelBitShift;

        // Masking keeps only this channel's two bits and shifting brings them back to 0..3.
        return (ChannelSelector)(((uint)swizzle & bitOffset) >> inputChannelBitShift);
    }
}
