/*
 * Base for a bitmap source whose result pixels are typed but whose input is an untyped source. The
 * result lives in the base proxy, and the input sits in its own proxy, which is freed on disposal
 * before the base.
 */
namespace PaintDotNet.Imaging
{
    using PaintDotNet.ComponentModel;
    using PaintDotNet.Imaging.Proxies;

    internal abstract class BitmapSourceFunction<TPixel>
        : BitmapSourceProxy<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private BitmapSourceProxy source;

        public IBitmapSource Source => this.source.InnerRef;

        internal BitmapSourceFunction(
            IBitmapSource<TPixel> sourceFunction,
            IBitmapSource source)
            : base(sourceFunction, ObjectRefProxyOptions.CopyRef)
        {
            this.source = new BitmapSourceProxy(source);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.source.Free();
            }

            base.Dispose(disposing);
        }
    }
}
