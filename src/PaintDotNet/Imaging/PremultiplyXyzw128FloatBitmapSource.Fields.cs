namespace PaintDotNet.Imaging
{
    internal sealed partial class PremultiplyXyzw128FloatBitmapSource<TPixelXyzw128F, TPixelPxyzw128F>
    {
        private IBitmapSource<TPixelXyzw128F> source;

        /// <summary>
        /// The pixels of <paramref name="source"/>, straight alpha, premultiplied; of its size;
        /// takes a reference of its own to the source.
        /// </summary>
        public PremultiplyXyzw128FloatBitmapSource(IBitmapSource<TPixelXyzw128F> source)
            : base(source.Size)
        {
            this.source = source.CreateRefT();
        }
    }
}
