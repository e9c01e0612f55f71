namespace PaintDotNet.Direct2D1.Effects
{
    partial class PixelShaderResourceTexture2D
    {
        /// <summary>
        /// An empty texture of the given size, filled later through Update. Its texels are read
        /// one by one (point filtering) and it tiles in both directions.
        /// </summary>
        public PixelShaderResourceTexture2D(
            int width,
            int height,
            BufferPrecision bufferPrecision,
            ChannelDepth channelDepth)
            : this(width, height, bufferPrecision, channelDepth, TextureFilter.MinMagMipPoint, ExtendMode.Wrap, ExtendMode.Wrap)
        {
        }
    }
}
