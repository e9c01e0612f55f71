/*
 * Wraps a bitmap source and an optional color profile as read-only effect input. The non-generic
 * Create reads the source's pixel format at run time and dispatches through FactoryDispatch to
 * build the matching EffectInputBitmap<TPixel>, while the generic Create builds it directly. The
 * wrapper holds its own references to the source and profile and forwards size, resolution,
 * format, palette and pixel copying to the source. It hands out read locks by the cheapest route
 * it can find, falling back to a cached full copy, and disposal frees the source, profile and
 * anything created lazily.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
    internal static partial class EffectInputBitmap
    {
        public static IEffectInputBitmap Create(
            IBitmapSource source,
            IColorProfile? colorProfile)
        {
            FactoryDispatch d = FactoryDispatch.Instance;
            PixelFormat pixelFormat = source.PixelFormat;
            var context = (source, colorProfile);
            // The tuple carries both arguments into the generic callback, which is invoked with
            // TPixel set to the type that matches pixelFormat.
            return pixelFormat.Invoke<(IBitmapSource, IColorProfile?), IEffectInputBitmap>(d, in context);
        }

        private sealed class FactoryDispatch
            : IPixelFormatFunc<(IBitmapSource source, IColorProfile? colorProfile), IEffectInputBitmap>
        {
            public IEffectInputBitmap Invoke<TPixel>(in (IBitmapSource source, IColorProfile? colorProfile) context)
                where TPixel : unmanaged, INaturalPixelInfo
            {
                // The constructor takes its own reference through CreateRefT, so the typed
                // reference made here is released when the using block ends without leaving the
                // new wrapper short of one.
                using (IBitmapSource<TPixel> typedSource = context.source.CreateRef<IBitmapSource<TPixel>>())
                {
                    return new EffectInputBitmap<TPixel>(typedSource, context.colorProfile);
                }
            }

            /// <summary>
            /// The dispatcher has no state, so a single shared instance serves every call.
            /// </summary>
            public static readonly FactoryDispatch Instance = new FactoryDispatch();

            /// <summary>
            /// The explicit interface member forwards to the public Invoke so both entry points
            /// share one body.
            /// </summary>
            IEffectInputBitmap IPixelFormatFunc<(IBitmapSource source, IColorProfile? colorProfile), IEffectInputBitmap>.Invoke<TPixel>(
                in (IBitmapSource source, IColorProfile? colorProfile) context)
            {
                return this.Invoke<TPixel>(in context);
            }
        }

        /// <summary>
        /// Used when the pixel type is already known at compile time, which skips the pixel-format
        /// dispatch.
        /// </summary>
        public static IEffectInputBitmap<TPixel> Create<TPixel>(
            IBitmapSource<TPixel> source,
            IColorProfile? colorProfile)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return new EffectInputBitmap<TPixel>(source, colorProfile);
        }
    }

    internal sealed class EffectInputBitmap<TPixel>
        : RefTrackedObject
        , IEffectInputBitmap<TPixel>
        , IInternalObjectRefWrapper
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IBitmapSource<TPixel> source;
        private IColorProfile? colorProfile;
        private IColorContext? colorContext;

        /// <summary>
        /// Both arguments get their own references here, so the caller keeps ownership of what it
        /// passed in and may dispose it.
        /// </summary>
        public EffectInputBitmap(IBitmapSource<TPixel> source, IColorProfile? colorProfile)
        {
            this.source = source.CreateRefT();
            this.colorProfile = (colorProfile?.CreateRef());
        }

        /// <summary>
        /// The color context and the cached bitmap are created lazily, so either may still be null
        /// at this point.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            DisposableUtil.Free(ref this.colorProfile, disposing);
            DisposableUtil.Free(ref this.colorContext, disposing);
            DisposableUtil.Free(ref this.cachedBitmap, disposing);
            base.Dispose(disposing);
        }

        public SizeInt32 Size => this.source.Size;

        public Vector2Double Resolution => this.source.Resolution;

        public PixelFormat PixelFormat => this.source.PixelFormat;

        public IColorProfile? ColorProfile => this.colorProfile;

        /// <summary>
        /// Computed on first use and kept for later calls; it stays null when there is no profile.
        /// </summary>
        public IColorContext? ColorContext => this.colorContext ??= this.colorProfile?.GetColorContext();

        public IPalette? GetPalette() => this.source.GetPalette();

        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            this.source.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        /// <summary>
        /// For a 640x480 source, a request for the full 640x480 bounds can return the source itself
        /// when it already is a lock. Smaller rectangles use the source as an IBitmap, or else the
        /// cached copy.
        /// </summary>
        public IBitmapLock<TPixel> Lock(RectInt32 rect)
        {
            if (rect == this.Bounds())
            {
                using (ByRefHandle<IBitmapLock<TPixel>?> maybeTypedSourceMaybe =
                    this.source.TryCastOrCreateRefUnsafe<IBitmapLock<TPixel>>())
                {
                    if (maybeTypedSourceMaybe.Ref is { } maybeTypedSource)
                    {
                        return maybeTypedSource.CreateRefT<TPixel>();
                    }
                }
            }

            using (ByRefHandle<IBitmap<TPixel>?> typedSourceMaybe =
                    this.source.TryCastOrCreateRefUnsafe<IBitmap<TPixel>>())
            {
                if (typedSourceMaybe.Ref is { } typedSource)
                {
                    return typedSource.Lock(rect, BitmapLockOptions.Read);
                }
            }

            // Double-checked under Sync so concurrent callers copy the source into a bitmap only
            // once; every later lock reuses that copy.
            if (this.cachedBitmap == null)
            {
                lock (this.Sync)
                {
                    if (this.cachedBitmap == null)
                    {
                        this.cachedBitmap = this.source.ToBitmap();
                    }
                }
            }

            return this.cachedBitmap.Lock(rect, BitmapLockOptions.Read);
        }

        IBitmapLock IEffectInputBitmap.Lock(RectInt32 rect) => this.Lock(rect);

        private IBitmap<TPixel>? cachedBitmap;

        /// <summary>
        /// Exposes the wrapped source without adding a reference.
        /// </summary>
        IObjectRef PaintDotNet.ComponentModel.IInternalObjectRefWrapper.GetInternalObjectNoAddRef()
        {
            return this.source;
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }

        unsafe void IBitmapSource.CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
