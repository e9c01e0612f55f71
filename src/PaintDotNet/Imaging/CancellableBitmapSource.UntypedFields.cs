using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging
{
    partial class CancellableBitmapSource<TCancellationToken>
    {
        private IBitmapSource source;
        private readonly TCancellationToken cancelToken;
        private readonly bool throwOnCancel;

        /// <summary>
        /// Takes the source's format, size, resolution and palette, and holds its own reference to
        /// the source, released in Dispose.
        /// </summary>
        public CancellableBitmapSource(IBitmapSource source, TCancellationToken cancelToken, bool throwOnCancel = true)
            : base(source.PixelFormat, source.Size, source.Resolution)
        {
            using (IPalette? palette = source.GetPalette())
            {
                SetPalette(palette);
            }

            this.source = source.CreateRef();
            this.cancelToken = cancelToken;
            this.throwOnCancel = throwOnCancel;
        }
    }
}
