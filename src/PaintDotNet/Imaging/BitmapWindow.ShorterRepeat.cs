/*
 * Presents a rectangular region of another bitmap as a bitmap of its own, in local coordinates
 * starting at (0,0). Every pixel operation, whether copy, lock or creating a sub-window,
 * translates its local rect by the window's offset and forwards it to the source. Resolution,
 * pixel format and palette pass straight through to the source. The generic subclass repeats the
 * forwarding with typed interfaces.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal partial class BitmapWindow
        : RefTrackedObject,
          IBitmap,
          IBitmapCreateWindow,
          IBitmapSourceCreateClipper
    {
        /// <summary>
        /// The source is reached through this field, while sourceRef holds the reference that is
        /// released on dispose.
        /// </summary>
        private IBitmap source;
        private IObjectRef sourceRef;
        /// <summary>
        /// Its location is the window's offset within the source, and its size is the window's
        /// size.
        /// </summary>
        private RectInt32 sourceRect;

        protected override void Dispose(bool disposing)
        {
            // The held reference is released and the plain field is cleared, so later calls
            // through the window fail instead of touching a released source.
            DisposableUtil.Free(ref sourceRef, disposing);
            source = null;
            base.Dispose(disposing);
        }

        protected IBitmap Source => source;

        protected RectInt32 SourceRect => sourceRect;

        public Vector2Double Resolution
        {
            get { return source.Resolution; }
            set { source.Resolution = value; }
        }

        public SizeInt32 Size => sourceRect.Size;

        public PixelFormat PixelFormat => source.PixelFormat;

        /// <summary>
        /// The explicit IBitmapSource member reads the source through IBitmapSource rather than
        /// through the settable IBitmap property.
        /// </summary>
        Vector2Double IBitmapSource.Resolution => ((IBitmapSource)source).Resolution;

        public IPalette CopyPalette() => ((IBitmapSource)source).CopyPalette();

        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            RectInt32? localRect)
        {
            // A null rect means the whole window, which starts at (0,0) in local coordinates and
            // not at the window's offset.
            RectInt32 localRect2 = localRect ?? new RectInt32(Point2Int32.Zero, sourceRect.Size);
            OnCopyPixels(pBuffer, bufferStride, bufferSize, localRect2);
        }

        protected virtual unsafe void OnCopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            RectInt32 localRect)
        {
            RectInt32 sourceRect = ConvertLocalToSourceRect(localRect);
            ((IBitmapSource)source).CopyPixels(pBuffer, bufferStride, bufferSize, sourceRect);
        }

        public IBitmapLock Lock(
            RectInt32 localRect,
            BitmapLockOptions lockOptions)
        {
            RectInt32 sourceRect = ConvertLocalToSourceRect(localRect);
            return source.Lock(sourceRect, lockOptions);
        }

        public void SetPalette(IPalette value) => source.SetPalette(value);

        public IBitmap CreateWindow(RectInt32 localRect) => Source.CreateWindow(ConvertLocalToSourceRect(localRect));

        /// <summary>
        /// Translates the rect without clipping, so a window at (100,50) maps local (10,10,20,20)
        /// to source (110,60,20,20).
        /// </summary>
        protected RectInt32 ConvertLocalToSourceRect(RectInt32 localRect) => RectInt32.Offset(localRect, sourceRect.Location);

        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 localRect) => CreateWindow(localRect);
    }

    internal sealed class BitmapWindow<TPixel>
        : BitmapWindow,
          IBitmap<TPixel>,
          IBitmapCreateWindow<TPixel>,
          IBitmapSourceCreateClipper<TPixel>
        where TPixel: unmanaged, INaturalPixelInfo
    {
        internal BitmapWindow(IBitmap<TPixel> source, RectInt32 sourceRect)
            : base(source, sourceRect)
        {
        }

        /// <summary>
        /// The cast holds because this class's constructor only accepts an IBitmap&lt;TPixel&gt;
        /// source.
        /// </summary>
        private IBitmap<TPixel> Source => (IBitmap<TPixel>)base.Source;

        public IBitmapLock<TPixel> Lock(RectInt32 localRect, BitmapLockOptions lockOptions)
        {
            RectInt32 sourceRect = ConvertLocalToSourceRect(localRect);
            return Source.Lock(sourceRect, lockOptions);
        }

        public new IBitmap<TPixel> CreateWindow(RectInt32 localRect)
        {
            RectInt32 sourceRect = ConvertLocalToSourceRect(localRect);
            // The new window is created on the underlying source with translated coordinates, so
            // no window is stacked on top of this one.
            return Source.CreateWindow(sourceRect);
        }

        IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 localRect) => CreateWindow(localRect);
    }
}
