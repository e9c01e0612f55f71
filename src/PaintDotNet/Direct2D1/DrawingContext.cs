/*
 * Wraps a Direct2D device context so that a drawing session begins on creation and ends on
 * disposal, and it checks that clip and layer pushes balance. Each static Draw method hands its
 * matching BeginDraw to DrawingHelpers.DrawWithErrorHandling along with the caller's callback.
 * Every BeginDraw overload except the one taking an IDeviceContext builds a device context from
 * the target and subsumes it. BeginDrawImpl calls BeginDraw on the device and registers EndDraw as
 * a cleanup. Subsumed contexts are registered next, so Dispose ends the session before releasing
 * the context. Resource-cache and IDeviceContext2 calls are forwarded to objects captured in the
 * constructor.
 */
using System;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using DeviceContext = PaintDotNet.Direct2D1.DeviceContext;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal sealed class DrawingContext
        : DeviceContextWrapper,
          IDrawingContext
    {
        #region Implementation
        /// <summary>
        /// This is thrown by PopAxisAlignedClip when this wrapper has no clip left to pop, and by
        /// Dispose when only clips are left pushed.
        /// </summary>
        private const string pushPopAxisAlignedClipMismatchErrorMessage = "Calls to PushAxisAlignedClip() and PopAxisAlignedClip() must match within the same DrawingContext";
        private const string pushPopLayerMismatchErrorMessage = "Calls to PushLayer() and PopLayer() must match within the same DrawingContext";
        /// <summary>
        /// Dispose uses this message only when both clips and layers remain pushed, for example one
        /// clip and two layers.
        /// </summary>
        private const string pushPopMismatchErrorMessage = "Calls to PushAxisAlignedClip(), PushLayer() and PopAxisAlignedClip(), PopLayer() must match within the same DrawingContext";

        /// <summary>
        /// Each thread keeps one cached 1x1 bitmap as the target for null drawing. It is never
        /// released; callers must not dispose it.
        /// </summary>
        [ThreadStatic]
        private static IBitmap<ColorPbgra32>? nullBitmap;

        /// <summary>
        /// The bitmap is allocated lazily on first use on each thread, and every later call on that
        /// thread returns the same instance. Because the field is thread-static, no lock is needed.
        /// </summary>
        private static IBitmap<ColorPbgra32> GetNullBitmapNoAddRef() =>
            nullBitmap ?? (nullBitmap = BitmapAllocator.Allocate<ColorPbgra32>(1, 1, BitmapAllocationOptions.Unspecialized));

        /// <summary>
        /// This passes a null factory, and DeviceContext.FromBitmap resolves the factory.
        /// </summary>
        public static IDrawingContext BeginDrawNull()
        {
            return BeginDrawNull(null);
        }

        /// <summary>
        /// BeginDrawNull is passed as a method group, which matches the begin-function parameter
        /// directly because it takes no arguments.
        /// </summary>
        public static void DrawNull(Action<IDrawingContext> drawingCallback)
        {
            DrawingHelpers.DrawWithErrorHandling(BeginDrawNull, drawingCallback);
        }

        public static IDrawingContext BeginDrawNull(IDirect2DFactory? factory)
        {
            // The context created here is subsumed, meaning it is disposed with the drawing
            // context. The cached bitmap is not.
            return BeginDrawAndSubsume(DeviceContext.FromBitmap(factory, GetNullBitmapNoAddRef()));
        }

        public static void DrawNull(IDirect2DFactory? factory, Action<IDrawingContext> drawingCallback)
        {
            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDrawNull(factory),
                drawingCallback);
        }

        /// <summary>
        /// Like the other single-target overloads, this forwards to the factory-taking overload
        /// with a null factory.
        /// </summary>
        public static IDrawingContext BeginDraw<TPixel>(RegionPtr<TPixel> region)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return BeginDraw<TPixel>(null, region);
        }

        public static void Draw<TPixel>(RegionPtr<TPixel> region, Action<IDrawingContext> drawingCallback)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(region),
                drawingCallback);
        }

        public static IDrawingContext BeginDraw<TPixel>(IDirect2DFactory? factory, RegionPtr<TPixel> region)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return BeginDrawAndSubsume(DeviceContext.FromRegion(factory, region));
        }

        public static void Draw<TPixel>(IDirect2DFactory? factory, RegionPtr<TPixel> region, Action<IDrawingContext> drawingCallback)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(factory, region),
                drawingCallback);
        }

        /// <summary>
        /// The device context created for the bitmap is owned by the drawing context, but the
        /// bitmap itself stays owned by the caller.
        /// </summary>
        public static IDrawingContext BeginDraw(IBitmap bitmap)
        {
            return BeginDraw(null, bitmap);
        }

        public static void Draw(IBitmap bitmap, Action<IDrawingContext> drawingCallback)
        {
            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(bitmap),
                drawingCallback);
        }

        public static IDrawingContext BeginDraw(IDirect2DFactory? factory, IBitmap bitmap)
        {
            return BeginDrawAndSubsume(DeviceContext.FromBitmap(factory, bitmap));
        }

        public static void Draw(IDirect2DFactory? factory, IBitmap bitmap, Action<IDrawingContext> drawingCallback)
        {
            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(factory, bitmap),
                drawingCallback);
        }

        internal static unsafe IDrawingContext BeginDraw(IWICBitmap* bitmap)
        {
            return BeginDraw(null, bitmap);
        }

        internal static unsafe void Draw(IWICBitmap* bitmap, Action<IDrawingContext> drawingCallback)
        {
            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(bitmap),
                drawingCallback);
        }

        internal static unsafe IDrawingContext BeginDraw(IDirect2DFactory? factory, IWICBitmap* bitmap)
        {
            return BeginDrawAndSubsume(DeviceContext.FromBitmap(factory, bitmap));
        }

        internal static unsafe void Draw(IDirect2DFactory? factory, IWICBitmap* bitmap, Action<IDrawingContext> drawingCallback)
        {
            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(factory, bitmap),
                drawingCallback);
        }

        internal static unsafe IDrawingContext BeginDraw(
            void* pScan0,
            SizeInt32 size,
            int stride,
            in PixelFormat pixelFormat)
        {
            return BeginDraw(null, pScan0, size, stride, in pixelFormat);
        }

        internal static unsafe void Draw(
            void* pScan0,
            SizeInt32 size,
            int stride,
            in PixelFormat pixelFormat,
            Action<IDrawingContext> drawingCallback)
        {
            // An in parameter cannot be captured by a lambda, so a copy is made first.
            PixelFormat pixelFormatP = pixelFormat;

            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(pScan0, size, stride, in pixelFormatP),
                drawingCallback);
        }

        internal static unsafe IDrawingContext BeginDraw(
            IDirect2DFactory? factory,
            void* pScan0,
            SizeInt32 size,
            int stride,
            in PixelFormat pixelFormat)
        {
            return BeginDrawAndSubsume(DeviceContext.FromBitmap(factory, pScan0, size, stride, in pixelFormat));
        }

        internal static unsafe void Draw(
            IDirect2DFactory? factory,
            void* pScan0,
            SizeInt32 size,
            int stride,
            in PixelFormat pixelFormat,
            Action<IDrawingContext> drawingCallback)
        {
            // This is copied for the same reason: lambdas cannot capture in parameters.
            PixelFormat pixelFormatP = pixelFormat;

            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(factory, pScan0, size, stride, in pixelFormatP),
                drawingCallback);
        }

        /// <summary>
        /// This is the only BeginDraw that does not subsume its context. Disposing the result runs
        /// EndDraw but leaves deviceContext open for the caller to dispose.
        /// </summary>
        public static IDrawingContext BeginDraw(IDeviceContext deviceContext)
        {
            return BeginDrawImpl(deviceContext);
        }

        public static void Draw(IDeviceContext deviceContext, Action<IDrawingContext> drawingCallback)
        {
            DrawingHelpers.DrawWithErrorHandling(
                () => BeginDraw(deviceContext),
                drawingCallback);
        }

        /// <summary>
        /// BeginDraw runs before wrapping, and EndDraw is registered as the first cleanup. It
        /// therefore runs before any disposables added afterwards.
        /// </summary>
        private static DrawingContext BeginDrawImpl(IDeviceContext deviceContext)
        {
            Validate.IsNotNull(deviceContext);

            // If the wrapper constructor throws after this call, EndDraw is never called for this
            // context.
            deviceContext.BeginDraw();

            // Wrapping happens after BeginDraw, so the cleanup registered next sees a context that
            // is already drawing.
            var drawingContext = WrapImpl(deviceContext);

            // The lambda captures deviceContext and not the wrapper's inner reference. EndDraw
            // therefore goes to the context that BeginDraw was called on, even when that context
            // is itself a DrawingContext.
            drawingContext.AddCleanupObject(() => deviceContext.EndDraw());

            return drawingContext;
        }

        private static DrawingContext BeginDrawAndSubsume(IDeviceContext deviceContext)
        {
            var drawingContext = BeginDrawImpl(deviceContext);
            // This is added after the EndDraw action, so the context is disposed only after
            // EndDraw has run.
            drawingContext.AddCleanupObject(deviceContext);
            return drawingContext;
        }

        /// <summary>
        /// This neither begins nor ends a session and registers no cleanups. Dispose still enforces
        /// balanced pushes and pops for calls made through the returned wrapper.
        /// </summary>
        public static IDrawingContext Wrap(IDeviceContext deviceContext)
        {
            return WrapImpl(deviceContext);
        }

        internal static DrawingContext WrapImpl(IDeviceContext deviceContext)
        {
            return new DrawingContext(deviceContext);
        }
        #endregion

        /// <summary>
        /// GetOuterContext gives the base class the innermost context, so wrapping a DrawingContext
        /// does not stack one wrapper's forwarding on another's. parentContext keeps the object as
        /// passed.
        /// </summary>
        internal DrawingContext(IDeviceContext parentContext)
            : base(GetOuterContext(parentContext))
        {
            Validate.IsNotNull(parentContext);

            this.parentContext = parentContext;

            // A missing IDeviceContext2 leaves this null, and the IDeviceContext2 members then
            // degrade or throw.
            this.deviceContext2 = parentContext.TryCreateRef<IDeviceContext2>();
            this.pushAxisAlignedClipCount = 0;
            this.pushLayerCount = 0;
            // The cache is looked up for the inner context, so wrappers over the same underlying
            // context get their cache from the same source.
            this.resourceCache = DeviceContextResourceCacheHelper.GetResourceCache(this.InnerRef);

            // Each new drawing session trims the shared per-context resource cache.
            this.resourceCache.TrimOldestResources();

            TextRenderingSettings.EnsureInitialized(parentContext);
        }

        /// <summary>
        /// Only one level is unwrapped. For example, wrapping a DrawingContext D whose inner
        /// context is C passes C to the base, and the new wrapper never forwards through D.
        /// </summary>
        private static IDeviceContext GetOuterContext(IDeviceContext baseContext)
        {
            if (baseContext is DrawingContext drawingContext)
            {
                return drawingContext.InnerRef;
            }
            else
            {
                return baseContext;
            }
        }

        /// <summary>
        /// The balance check and cleanups run only when disposing is true. During finalization,
        /// EndDraw is not called and subsumed contexts are not disposed by this loop.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Push and pop must balance within this wrapper. This check runs before cleanup,
                // so an imbalance throws and EndDraw is skipped.
                if (this.pushAxisAlignedClipCount != 0 && this.pushLayerCount != 0)
                {
                    throw new InvalidOperationException(pushPopMismatchErrorMessage);
                }
                else if (this.pushAxisAlignedClipCount != 0)
                {
                    throw new InvalidOperationException(pushPopAxisAlignedClipMismatchErrorMessage);
                }
                else if (this.pushLayerCount != 0)
                {
                    throw new InvalidOperationException(pushPopLayerMismatchErrorMessage);
                }

                // The list is null when nothing was registered, as happens with Wrap. In that case
                // no EndDraw runs and nothing is disposed here.
                if (this.cleanupObjects is not null)
                {
                    // Cleanups run in the order they were registered.
                    foreach (var obj in this.cleanupObjects)
                    {
                        // Entries are only ever added as an Action or an IDisposable by the two
                        // AddCleanupObject overloads, so these two cases cover every entry.
                        if (obj is Action action)
                        {
                            action();
                        }
                        else if (obj is IDisposable disposable)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }

            // The cleanup list, cache and IDeviceContext2 reference are released even when called
            // from finalization.
            DisposableUtil.Free(ref this.cleanupObjects, disposing);
            DisposableUtil.Free(ref this.resourceCache, disposing);
            DisposableUtil.Free(ref this.deviceContext2, disposing);

            // Only the reference is dropped. The parent context is disposed only if it was
            // registered as a cleanup object.
            this.parentContext = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// The pooled list is fetched on the first registration. Entries keep their order, and
        /// adding the same object twice disposes it twice.
        /// </summary>
        internal void AddCleanupObject(IDisposable disposable)
        {
            this.cleanupObjects ??= PooledArrayList<object>.Get();
            this.cleanupObjects.Add(disposable);
        }

        /// <summary>
        /// Actions and disposables share one list, so their relative order is the order of
        /// registration across both overloads.
        /// </summary>
        internal void AddCleanupObject(Action action)
        {
            this.cleanupObjects ??= PooledArrayList<object>.Get();
            this.cleanupObjects.Add(action);
        }

        public IDeviceContext GetDeviceContext()
        {
            // This returns a new reference to the inner context, which the caller must dispose.
            return Direct2D1ObjectRefExtensions.CreateRef(this.InnerRef);
        }

        /// <summary>
        /// Reading goes straight to the inner context, so the value reflects whatever the
        /// underlying device context holds.
        /// </summary>
        public override Vector2Float Dpi
        {
            get => this.InnerRef.Dpi;

            // DPI is owned by the underlying context and is read-only through this wrapper.
            set => throw new NotSupportedException();
        }

        public override void BeginDraw()
        {
            // BeginDraw and EndDraw are handled by the static factory methods and cleanup, so
            // direct calls are rejected.
            throw new NotSupportedException();
        }

        /// <summary>
        /// EndDraw is only issued by the cleanup registered in BeginDrawImpl, which calls it on the
        /// device context directly rather than through this wrapper.
        /// </summary>
        public override void EndDraw()
        {
            throw new NotSupportedException();
        }

        public override void PushAxisAlignedClip(
            RectFloat clipRect,
            AntialiasMode antialiasMode)
        {
            base.PushAxisAlignedClip(clipRect, antialiasMode);
            // The count increases only after the base push succeeds, so a failed push is not
            // counted.
            ++this.pushAxisAlignedClipCount;
        }

        public override void PopAxisAlignedClip()
        {
            // This throws before touching the device if there is no matching push in this wrapper.
            if (this.pushAxisAlignedClipCount <= 0)
            {
                ExceptionUtil.ThrowInvalidOperationException(pushPopAxisAlignedClipMismatchErrorMessage);
            }

            // If the base pop throws, the count is left unchanged, so this wrapper still considers
            // the clip pushed.
            base.PopAxisAlignedClip();
            --this.pushAxisAlignedClipCount;
        }

        /// <summary>
        /// Layers are counted separately from clips. Popping a layer never consumes a clip push,
        /// and popping a clip never consumes a layer push.
        /// </summary>
        public override void PushLayer(
            in LayerParameters layerParameters,
            IDeviceLayer layer)
        {
            base.PushLayer(in layerParameters, layer);
            ++this.pushLayerCount;
        }

        public override void PopLayer()
        {
            // The count covers only pushes made through this wrapper, so a layer pushed on the
            // underlying context before wrapping cannot be popped here.
            if (this.pushLayerCount <= 0)
            {
                ExceptionUtil.ThrowInvalidOperationException(pushPopLayerMismatchErrorMessage);
            }

            base.PopLayer();
            --this.pushLayerCount;
        }

        // 
        // IDeviceContext2 Implementations
        //
        public BufferPrecision BitmapImagePrecision
        {
            // Without IDeviceContext2, reads return Unknown, but writes throw.
            get => deviceContext2?.BitmapImagePrecision ?? BufferPrecision.Unknown;

            // The setter requires IDeviceContext2 and throws NotSupportedException when it is
            // absent instead of ignoring the value.
            set
            {
                if (deviceContext2 is null)
                {
                    throw new NotSupportedException();
                }

                deviceContext2.BitmapImagePrecision = value;
            }
        }

        public IDeviceColorContext? GetColorContext()
        {
            // This returns null when the device context does not support IDeviceContext2.
            return deviceContext2?.GetColorContext();
        }

        /// <summary>
        /// Unlike GetColorContext, which returns null, setting a color context without
        /// IDeviceContext2 is an error.
        /// </summary>
        public void SetColorContext(IDeviceColorContext? colorContext)
        {
            if (deviceContext2 is null)
            {
                throw new NotSupportedException();
            }

            deviceContext2.SetColorContext(colorContext);
        }

        // 
        // IResourceCache Implementations
        //
        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            // All three cache members forward to the controller obtained in the constructor. That
            // field is released in Dispose.
            return this.resourceCache.CreateResource(resourceProvider);
        }

        public IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            return this.resourceCache.GetCachedOrCreateResource(resourceProvider, interfaceType);
        }

        public IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            return this.resourceCache.TryGetCachedResource(resourceProvider, interfaceType);
        }

        #region Members
        /// <summary>
        /// This is the context passed to the constructor, which may itself be a DrawingContext. The
        /// IDeviceContext2 query and text settings initialization go through it.
        /// </summary>
        private IDeviceContext? parentContext;
        private IDeviceContext2? deviceContext2;
        private IResourceCacheController? resourceCache;
        private PooledArrayList<object>? cleanupObjects;
        /// <summary>
        /// These counters start at zero and go up by one for each successful push made through this
        /// wrapper. Each successful pop lowers them by one, so they never go negative, and Dispose
        /// requires both to be zero.
        /// </summary>
        private int pushAxisAlignedClipCount;
        private int pushLayerCount;
        #endregion
    }
}
