/*
 * Scales any BGRA renderer to a new width and height through WIC bitmap sources. The constructor
 * wraps the source once in a shared adapter. A surface source becomes a SharedBitmap over its own
 * pixel pointer, and any other renderer goes through RendererBgraToBitmapSourceAdapter. Scalers
 * are then built lazily from that adapter, one per thread. OnRender has the calling thread's
 * scaler copy the requested rectangle of the scaled image straight into the destination buffer.
 * Dispose frees all the scalers first and then the adapter they were created from.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    // Resizing is done by WIC. Each thread gets its own scaler so that concurrent queries don't share one.

    internal sealed class ResizeWicRendererBgra
        : RendererBgraBase
    {
        private IRenderer<ColorBgra> source;
        private BitmapInterpolationMode interpolationMode;
        private IBitmapSource<ColorBgra32> sourceAdapter;
        private ThreadLocal<IBitmapSource> scalerSources;

        public unsafe ResizeWicRendererBgra(IRenderer<ColorBgra> source, int newWidth, int newHeight, BitmapInterpolationMode interpolationMode)
            : base(newWidth, newHeight)
        {
            this.source = source.ValidateNotNull(nameof(source));
            this.interpolationMode = interpolationMode;

            // A surface exposes Scan0 and Stride, so its memory can be wrapped directly at 96 DPI
            // instead of being rendered through an adapter.
            if (source is ISurface<ColorBgra> sourceSurface)
            {
                this.sourceAdapter = new SharedBitmap<ColorBgra32>(sourceSurface, sourceSurface.Width, sourceSurface.Height, (ColorBgra32*)sourceSurface.Scan0, sourceSurface.Stride, 96.0, 96.0);
            }
            else
            {
                this.sourceAdapter = new RendererBgraToBitmapSourceAdapter(source, false);
            }

            // trackAllValues is true so that Dispose can enumerate Values and free every thread's
            // scaler; with it false, ThreadLocal.Values throws.
            this.scalerSources = new ThreadLocal<IBitmapSource>(() => this.sourceAdapter.CreateScaler(newWidth, newHeight, interpolationMode), true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.scalerSources is not null)
                {
                    foreach (IBitmapSource scaler in this.scalerSources.Values)
                    {
                        scaler!.Dispose();
                    }
                    this.scalerSources = null;
                }

                DisposableUtil.Free(ref this.sourceAdapter);
            }

            base.Dispose(disposing);
        }

        protected override unsafe void OnRender(ISurface<ColorBgra> dstCropped, Point2Int32 renderOffset)
        {
            void* dst = dstCropped.Scan0.ToPointer();
            int dstStride = dstCropped.Stride;

            IBitmapSource scalerSource = this.scalerSources.Value!;
            // The source rectangle is the destination's size placed at renderOffset in the scaled
            // image. For example, a 64x64 destination at offset (128, 64) copies scaled pixels x
            // 128–191 and y 64–127. The buffer size is computed and checked from width, height and
            // stride before the copy.
            scalerSource.CopyPixels(dst, dstStride, BitmapUtil.GetBufferSizeChecked<ColorBgra>(dstCropped.Width, dstCropped.Height, dstCropped.Stride), new RectInt32(renderOffset.X, renderOffset.Y, dstCropped.Width, dstCropped.Height));
        }
    }
}
