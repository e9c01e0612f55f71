/*
 * Base for a bitmap source that serves a function's result, with both result and input untyped.
 * The input is kept in a separate proxy that is freed on disposal, before the base proxy is
 * disposed.
 */
namespace PaintDotNet.Imaging
{
    using PaintDotNet.ComponentModel;
    using PaintDotNet.Imaging.Proxies;

    internal abstract class BitmapSourceFunction
        : BitmapSourceProxy
    {
        private BitmapSourceProxy source;

        public IBitmapSource Source => this.source.InnerRef;

        internal BitmapSourceFunction(
            IBitmapSource sourceFunction,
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
