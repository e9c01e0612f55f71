namespace PaintDotNet.Imaging
{
    internal sealed partial class OneRowAtATimeBitmapSource
    {
        private IBitmapSource source;
        private readonly byte bitsPerPixel;

        /// <summary>
        /// Takes a reference of its own to the source and keeps the source's format, size,
        /// resolution and palette.
        /// </summary>
        public OneRowAtATimeBitmapSource(IBitmapSource source)
            : base(source.PixelFormat, source.Size, source.Resolution)
        {
            using (IPalette? palette = source.GetPalette())
            {
                SetPalette(palette);
            }

            this.source = source.CreateRef();
            this.bitsPerPixel = checked((byte)source.PixelFormat.GetInfoNoAddRef().BitsPerPixel);
        }
    }
}
