/*
 * Base for a bitmap source that serves a function's typed result while holding a second proxy to
 * the typed input it reads from. The base proxy holds the result source. The input proxy is made
 * in the constructor and freed during disposal, before the base is disposed.
 */
namespace PaintDotNet.Imaging
{
    using PaintDotNet.ComponentModel;
    using PaintDotNet.Imaging.Proxies;

    internal abstract class BitmapSourceFunction<TPixelSource, TPixelResult>
        : BitmapSourceProxy<TPixelResult>
        where TPixelSource : struct, INaturalPixelInfo
        where TPixelResult : struct, INaturalPixelInfo
    {
        private BitmapSourceProxy<TPixelSource> source;

        public IBitmapSource<TPixelSource> Source => this.source.InnerRef;

        internal BitmapSourceFunction(
            IBitmapSource<TPixelResult> sourceFunction,
            IBitmapSource<TPixelSource> source)
            : base(sourceFunction, ObjectRefProxyOptions.CopyRef)
        {
            this.source = new BitmapSourceProxy<TPixelSource>(source);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Freed only on explicit disposal, not from a finalizer.
                this.source.Free();
            }

            base.Dispose(disposing);
        }
    }
}
