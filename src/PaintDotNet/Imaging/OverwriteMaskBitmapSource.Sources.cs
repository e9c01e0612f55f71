namespace PaintDotNet.Imaging
{
    internal sealed partial class OverwriteMaskBitmapSource
    {
        private IBitmapSource<ColorBgra32> srcUnderBitmap;
        private IBitmapSource<ColorBgra32> srcOverBitmap;
        private IBitmapSource<ColorAlpha8> srcOverMaskBitmap;

        /// <summary>
        /// Where the mask is set, the over bitmap's pixels replace the under bitmap's; takes a
        /// reference of its own to each of the three, which are the under bitmap's size.
        /// </summary>
        public OverwriteMaskBitmapSource(
            IBitmapSource<ColorBgra32> srcUnderBitmap,
            IBitmapSource<ColorBgra32> srcOverBitmap,
            IBitmapSource<ColorAlpha8> srcOverMaskBitmap)
            : base(srcUnderBitmap.Size)
        {
            this.srcUnderBitmap = srcUnderBitmap.CreateRefT();
            this.srcOverBitmap = srcOverBitmap.CreateRefT();
            this.srcOverMaskBitmap = srcOverMaskBitmap.CreateRefT();
        }
    }
}
