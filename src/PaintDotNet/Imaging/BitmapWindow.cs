/*
 * Presents a rectangle of another bitmap as a bitmap of its own without copying pixels. Each
 * operation converts its window-local rectangle into source coordinates with
 * ConvertLocalToSourceRect, checks it with VerifySourceRect, and forwards it to the source. The
 * window holds a reference to its source and releases it on Dispose. Resolution, pixel format and
 * palette reads and writes go straight through to the source. The generic subclass retypes Source,
 * Lock and CreateWindow to its pixel type and leaves the rest to the base.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Implements a window onto a given IBitmap.
    /// </summary>
    /// <remarks>
    /// There are two implementations -- one generic and one not.
    /// The generic one derives from the nongeneric one. Members are hidden by the "new" keyword.
    /// </remarks>
    internal partial class BitmapWindow
        : RefTrackedObject
        , IBitmap
        , IBitmapCreateWindow
        , IBitmapSourceCreateClipper
    {
        /// <summary>
        /// The source reference this window owns. It is not readonly because Dispose passes it by
        /// ref to DisposableUtil.Free.
        /// </summary>
        private IBitmap source;
        /// <summary>
        /// Holds the window's rectangle in source coordinates; it is exposed as SourceRect.
        /// </summary>
        private readonly RectInt32 sourceBounds;

        internal BitmapWindow(IBitmap source, RectInt32 sourceRect)
            : this(source, true, sourceRect)
        {
        }

        /// <summary>
        /// When createRef is false, the window takes over the caller's reference instead of adding
        /// one. The rectangle must have area and lie fully inside the source's bounds.
        /// </summary>
        internal BitmapWindow(IBitmap source, bool createRef, RectInt32 sourceRect)
        {
            if (!sourceRect.HasArea)
            {
                throw new ArgumentOutOfRangeException($"sourceRect={sourceRect} does not have any area");
            }

            var bounds = new RectInt32(Point2Int32.Zero, source.Size);

            if (!bounds.Contains(sourceRect))
            {
                throw new ArgumentOutOfRangeException($"cannot create window for sourceRect={sourceRect} when source.Bounds={bounds}");
            }

            this.source = createRef ? source.CreateRef() : source;
            this.sourceBounds = sourceRect;
        }

        protected override void Dispose(bool disposing)
        {
            // The source is released before base disposal runs.
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected IBitmap Source => this.source;
        protected RectInt32 SourceRect => this.sourceBounds;

        /// <summary>
        /// Setting the resolution changes the source itself, so any other user of that source sees
        /// the change.
        /// </summary>
        public Vector2Double Resolution { get => this.source.Resolution; set => this.source.Resolution = value; }

        public PixelFormat PixelFormat => this.source.PixelFormat;

        Vector2Double IBitmapSource.Resolution => this.source.Resolution;

        public IPalette GetPalette() => this.source.GetPalette();

        /// <summary>
        /// The local rectangle is mapped and verified the same way Lock and CreateWindow do before
        /// the copy is forwarded to the source.
        /// </summary>
        protected virtual unsafe void OnCopyPixels(void* pBuffer, int bufferStride, uint bufferSize, RectInt32 localRect)
        {
            var srcRect = VerifySourceRect(ConvertLocalToSourceRect(localRect));
            this.source.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }

        public IBitmapLock Lock(RectInt32 localRect, BitmapLockOptions lockOptions)
        {
            var srcRect = VerifySourceRect(ConvertLocalToSourceRect(localRect));
            return this.source.Lock(srcRect, lockOptions);
        }

        public void SetPalette(IPalette value)
        {
            this.source.SetPalette(value);
        }

        /// <summary>
        /// Asks the source for the new window directly, so nested windows refer to the source and
        /// not to this window.
        /// </summary>
        public IBitmap CreateWindow(RectInt32 localRect)
        {
            var srcRect = VerifySourceRect(ConvertLocalToSourceRect(localRect));
            return this.source.CreateWindow(srcRect);
        }

        /// <summary>
        /// Returns the rectangle unchanged when CheckSourceRect accepts it; otherwise it throws
        /// ArgumentOutOfRangeException through ExceptionUtil.
        /// </summary>
        protected RectInt32 VerifySourceRect(RectInt32 sourceRect)
        {
            if (!CheckSourceRect(sourceRect))
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException($"sourceRect={sourceRect} is not contained within sourceBounds={this.sourceBounds}");
            }

            return sourceRect;
        }

        /// <summary>
        /// A clipper is just a window over the same local rectangle.
        /// </summary>
        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 localRect)
        {
            return CreateWindow(localRect);
        }

        /// <summary>
        /// Forwards the interface call to the class's CopyPixels with the same arguments.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }

    internal sealed class BitmapWindow<TPixel>
        : BitmapWindow
        , IBitmap<TPixel>
        , IBitmapCreateWindow<TPixel>
        , IBitmapSourceCreateClipper<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// The base constructor receives a fresh reference with createRef false, so the window ends
        /// up holding exactly one reference, as the nongeneric constructor does.
        /// </summary>
        internal BitmapWindow(IBitmap<TPixel> source, RectInt32 sourceRect)
            : base(source.CreateRef(), false, sourceRect)
        {
        }

        /// <summary>
        /// The cast holds because the only constructor accepts IBitmap&lt;TPixel&gt;.
        /// </summary>
        private new IBitmap<TPixel> Source => (IBitmap<TPixel>)base.Source;

        public IBitmapLock<TPixel> Lock(RectInt32 localRect, BitmapLockOptions lockOptions)
        {
            var srcRect = VerifySourceRect(ConvertLocalToSourceRect(localRect));
            return Source.Lock(srcRect, lockOptions);
        }

        /// <summary>
        /// new hides the base CreateWindow; calls made through the nongeneric type still reach the
        /// base version.
        /// </summary>
        public new IBitmap<TPixel> CreateWindow(RectInt32 localRect)
        {
            var srcRect = VerifySourceRect(ConvertLocalToSourceRect(localRect));
            return this.Source.CreateWindow(srcRect);
        }

        IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 localRect)
        {
            return CreateWindow(localRect);
        }

        /// <summary>
        /// Re-implemented here so IBitmapSource.CopyPixels on the generic window binds to the
        /// CopyPixels overload resolved within this class.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
