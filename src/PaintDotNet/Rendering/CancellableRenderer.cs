/*
 * Wraps a renderer so that each render call first checks an optional cancellation token and then
 * forwards to the source unchanged. The check runs once per call, before any pixels are written,
 * and a null token skips it.
 */
using System;
using PaintDotNet.Imaging;
using PaintDotNet.Threading;

namespace PaintDotNet.Rendering
{
    internal sealed class CancellableRenderer<TPixel>
        : Renderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IRenderer<TPixel> source;
        private ICancellationToken? cancelToken;

        public CancellableRenderer(IRenderer<TPixel> source, ICancellationToken? cancelToken)
            : base(source.Size())
        {
            this.source = source;
            this.cancelToken = cancelToken;
            GC.SuppressFinalize(this);
        }

        protected override void OnRender(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            cancelToken?.ThrowIfCancellationRequested();
            source.Render(dst, renderOffset);
        }
    }
}
