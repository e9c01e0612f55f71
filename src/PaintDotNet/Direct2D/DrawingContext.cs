/*
 * Wraps an existing IDrawingContext so a caller gets a scoped view of it. Every member checks
 * access and then forwards to the innermost context that is not itself a DrawingContext, while the
 * wrapper saves that context's drawing state on creation and restores it on dispose. Static
 * factories build a context from a surface, bitmap or render target, or wrap another context,
 * choosing the wrapper class by the highest IDrawingContext level the target exposes. Clip and
 * layer pushes are counted per wrapper, and disposal throws while any are unbalanced. Process-wide
 * text defaults are read from TextRenderingParamsCache at type initialization and resolved against
 * system font smoothing when each wrapper starts.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D
{
    public partial class DrawingContext
        : RefTrackedObject,
          IDrawingContext
    {
        #region Static fields

        /// <summary>
        /// Gamma, enhanced contrast, ClearType level and pixel geometry are read from the cache's
        /// default text params by ResetTextRenderingParamsCache. They are later passed to
        /// GetParamsRef when a parent context has no text params.
        /// </summary>
        private static float defaultTextGamma;
        private static float defaultTextEnhancedContrast;
        private static float defaultTextClearTypeLevel;
        private static PixelGeometry defaultTextPixelGeometry;
        /// <summary>
        /// These hold the requested modes and are written only through the settings controller
        /// setters. The public DefaultTextRenderingMode and DefaultTextAntialiasMode getters
        /// resolve each one against the other and against system font smoothing.
        /// </summary>
        private static TextRenderingMode defaultTextRenderingMode;
        private static TextAntialiasMode defaultTextAntialiasMode;

        /// <summary>
        /// A single 1×1 surface, created in the static constructor and shared by every context that
        /// CreateNull builds.
        /// </summary>
        private static readonly ISurface<ColorBgra> nullSurface;

        #endregion

        #region Static methods
        /// <summary>
        /// A write-only handle for the two stored text mode defaults. Construction throws while
        /// isDefaultSettingsLocked is set, and Dispose, whether called directly or from the
        /// finalizer, clears that flag.
        /// </summary>
        public sealed class DefaultDrawingContextSettingsController
            : IDisposable
        {
            public TextRenderingMode DefaultTextRenderingMode
            {
                set
                {
                    defaultTextRenderingMode = value;
                }
            }

            public TextAntialiasMode DefaultTextAntialiasMode
            {
                set
                {
                    defaultTextAntialiasMode = value;
                }
            }

            internal DefaultDrawingContextSettingsController()
            {
                if (isDefaultSettingsLocked)
                {
                    ExceptionUtil.ThrowInvalidOperationException("Default rendering settings are already locked");
                }
            }

            ~DefaultDrawingContextSettingsController()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                isDefaultSettingsLocked = false;
            }
        }

        public static DefaultDrawingContextSettingsController GetDefaultSettingsController()
        {
            return new DefaultDrawingContextSettingsController();
        }

        /// <summary>
        /// The shared cache is refreshed before its default params are taken, so the four static
        /// values come from the refreshed state rather than an earlier one. The params reference is
        /// released by the using block.
        /// </summary>
        private static void ResetTextRenderingParamsCache()
        {
            TextRenderingParamsCache.Refresh();

            using (var textRenderingParams = TextRenderingParamsCache.Instance.GetDefaultRef())
            {
                defaultTextGamma = textRenderingParams.Gamma;
                defaultTextEnhancedContrast = textRenderingParams.EnhancedContrast;
                defaultTextClearTypeLevel = textRenderingParams.ClearTypeLevel;
                defaultTextPixelGeometry = textRenderingParams.PixelGeometry;
            }
        }

        /// <summary>
        /// Runs once before the type is first used, so every factory and wrapper sees populated
        /// text defaults and an existing null surface.
        /// </summary>
        static DrawingContext()
        {
            ResetTextRenderingParamsCache();
            nullSurface = new Surface(1, 1);
        }

        /// <summary>
        /// Resolves the effective rendering mode. An Aliased antialias default forces Aliased. A
        /// Default rendering mode follows the cache's font smoothing: off gives Aliased, type 1
        /// gives GrayscaleAntialias and type 2 gives ClearTypeNatural. Any other case returns the
        /// stored value. For example, stored Default with smoothing on and type 2 yields
        /// ClearTypeNatural, while type 3 returns Default unchanged.
        /// </summary>
        public static TextRenderingMode DefaultTextRenderingMode
        {
            get
            {
                if (defaultTextAntialiasMode == TextAntialiasMode.Aliased)
                {
                    return TextRenderingMode.Aliased;
                }
                else if (defaultTextRenderingMode == TextRenderingMode.Default)
                {
                    if (!TextRenderingParamsCache.Instance.IsFontSmoothingEnabled)
                    {
                        return TextRenderingMode.Aliased;
                    }
                    else
                    {
                        switch (TextRenderingParamsCache.Instance.FontSmoothingType)
                        {
                            case 1:
                                return TextRenderingMode.GrayscaleAntialias;

                            case 2:
                                return TextRenderingMode.ClearTypeNatural;
                        }
                    }
                }

                return defaultTextRenderingMode;
            }
        }

        /// <summary>
        /// Checks run in this order: an Aliased stored rendering mode gives Aliased, a Cleartype
        /// one gives Grayscale, and only a Default antialias mode consults font smoothing (off
        /// gives Aliased, type 1 Grayscale, type 2 Cleartype). This getter reads the stored
        /// rendering mode field, not the resolved DefaultTextRenderingMode property.
        /// </summary>
        public static TextAntialiasMode DefaultTextAntialiasMode
        {
            get
            {
                if (defaultTextRenderingMode == TextRenderingMode.Aliased)
                {
                    return TextAntialiasMode.Aliased;
                }
                else if (defaultTextRenderingMode == TextRenderingMode.Cleartype)
                {
                    return TextAntialiasMode.Grayscale;
                }
                else if (defaultTextAntialiasMode == TextAntialiasMode.Default)
                {
                    if (!TextRenderingParamsCache.Instance.IsFontSmoothingEnabled)
                    {
                        return TextAntialiasMode.Aliased;
                    }
                    else
                    {
                        switch (TextRenderingParamsCache.Instance.FontSmoothingType)
                        {
                            case 1:
                                return TextAntialiasMode.Grayscale;

                            case 2:
                                return TextAntialiasMode.Cleartype;
                        }
                    }
                }

                return defaultTextAntialiasMode;
            }
        }

        public static IDrawingContext CreateNull(FactorySource factorySource = FactorySource.PerThread)
        {
            return CreateNull(Direct2DFactory.GetFactory(factorySource));
        }

        /// <summary>
        /// Builds the render target over the shared nullSurface with AlphaMode.Ignore, which
        /// RenderTarget maps to Bgr32. The new target goes through FromNewRenderTarget like the
        /// other factory-made targets.
        /// </summary>
        public static IDrawingContext CreateNull(IDirect2DFactory factory)
        {
            return FromNewRenderTarget(RenderTarget.FromSurface(factory, nullSurface, AlphaMode.Ignore));
        }

        /// <summary>
        /// Overloads taking a FactorySource only resolve a factory and delegate. Each
        /// factory-taking overload builds a fresh render target through RenderTarget and hands it
        /// to FromNewRenderTarget.
        /// </summary>
        public static IDrawingContext FromSurface(
            ISurface<ColorAlpha8> surface,
            FactorySource factorySource = FactorySource.PerThread)
        {
            return FromSurface(Direct2DFactory.GetFactory(factorySource), surface);
        }

        public static IDrawingContext FromSurface(
            IDirect2DFactory factory,
            ISurface<ColorAlpha8> surface)
        {
            return FromNewRenderTarget(RenderTarget.FromSurface(factory, surface));
        }

        public static IDrawingContext FromSurface(
            ISurface<ColorBgra> surface,
            AlphaMode alphaMode,
            FactorySource factorySource = FactorySource.PerThread)
        {
            return FromSurface(Direct2DFactory.GetFactory(factorySource), surface, alphaMode);
        }

        /// <summary>
        /// alphaMode must be Premultiplied or Ignore, which RenderTarget maps to Pbgra32 and Bgr32;
        /// any other value throws there.
        /// </summary>
        public static IDrawingContext FromSurface(
            IDirect2DFactory factory,
            ISurface<ColorBgra> surface,
            AlphaMode alphaMode)
        {
            return FromNewRenderTarget(RenderTarget.FromSurface(factory, surface, alphaMode));
        }

        public static IDrawingContext FromBitmap(
            IBitmap bitmap,
            FactorySource factorySource = FactorySource.PerThread)
        {
            return FromBitmap(Direct2DFactory.GetFactory(factorySource), bitmap);
        }

        public static IDrawingContext FromBitmap(
            IDirect2DFactory factory,
            IBitmap bitmap)
        {
            return FromNewRenderTarget(RenderTarget.FromBitmap(factory, bitmap));
        }

        /// <summary>
        /// Every render target created by these factories passes through here. It is registered
        /// with AddCleanupObject on the returned context, a step FromRenderTarget skips, so only
        /// targets made inside these factories are handed over to the context.
        /// </summary>
        private static DrawingContext FromNewRenderTarget(IRenderTarget renderTarget)
        {
            DrawingContext drawingContext = FromRenderTargetInternal(renderTarget);
            drawingContext.AddCleanupObject(renderTarget);
            return drawingContext;
        }

        /// <summary>
        /// Skips the AddCleanupObject step that FromNewRenderTarget performs, so the target passed
        /// in is not handed to the returned context.
        /// </summary>
        public static IDrawingContext FromRenderTarget(IRenderTarget renderTarget)
        {
            return FromRenderTargetInternal(renderTarget);
        }

        /// <summary>
        /// Accepts any context, including another DrawingContext. In that case the new wrapper
        /// forwards to the same innermost context rather than chaining through the wrapper.
        /// </summary>
        public static IDrawingContext FromDrawingContext(IDrawingContext drawingContext)
        {
            return FromDrawingContextInternal(drawingContext);
        }

        /// <summary>
        /// All three interface levels are probed up front, and the wrapper is built for the highest
        /// one present. Lower-level results are passed along, so a context exposing
        /// IDrawingContext3 gets a DrawingContext3 that also receives the level 1 and level 2
        /// results. A context with none of them gets a plain DrawingContext.
        /// </summary>
        private static DrawingContext FromDrawingContextInternal(IDrawingContext drawingContext)
        {
            DrawingContext drawingContext2;

            var drawingContext3Result = drawingContext.TryCastOrCreateRef<IDrawingContext3>();
            var drawingContext2Result = drawingContext.TryCastOrCreateRef<IDrawingContext2>();
            var drawingContext1Result = drawingContext.TryCastOrCreateRef<IDrawingContext1>();

            if (drawingContext3Result.HasRef)
            {
                drawingContext2 = new DrawingContext3(drawingContext, drawingContext1Result, drawingContext2Result, drawingContext3Result);
            }
            else if (drawingContext2Result.HasRef)
            {
                drawingContext2 = new DrawingContext2(drawingContext, drawingContext1Result, drawingContext2Result);
            }
            else if (drawingContext1Result.HasRef)
            {
                drawingContext2 = new DrawingContext1(drawingContext, drawingContext1Result);
            }
            else
            {
                drawingContext2 = new DrawingContext(drawingContext);
            }

            return drawingContext2;
        }

        /// <summary>
        /// Collapses wrapper chains: a DrawingContext yields its own outerContext, and anything
        /// else is its own outer context. With a raw context R, wrapping R gives outer R, and
        /// wrapping that wrapper again also gives outer R, so forwarding takes one hop.
        /// </summary>
        private static IDrawingContext GetOuterContext(IDrawingContext baseContext)
        {
            var drawingContext2 = baseContext as DrawingContext;

            if (drawingContext2 == null)
            {
                return baseContext;
            }

            return drawingContext2.outerContext;
        }
        #endregion

        /// <summary>
        /// Messages for the three ways Dispose can find pushes left unbalanced. The first two are
        /// also thrown by the pop methods when nothing has been pushed.
        /// </summary>
        private const string pushPopAxisAlignedClipMismatchErrorMessage = "Calls to PushAxisAlignedClip() and PopAxisAlignedClip() must match within the same DrawingContext";
        private const string pushPopLayerMismatchErrorMessage = "Calls to PushLayer() and PopLayer() must match within the same DrawingContext";
        private const string pushPopMismatchErrorMessage = "Calls to PushAxisAlignedClip(), PushLayer() and PopAxisAlignedClip(), PopLayer() must match within the same DrawingContext";

        /// <summary>
        /// Checked by the settings controller constructor and cleared when a controller is
        /// disposed.
        /// </summary>
        private static bool isDefaultSettingsLocked;

        private IDirect2DFactory factory;

        /// <summary>
        /// outerContext is the innermost context that every member forwards to. parentContext is
        /// the context this wrapper was built from, which may itself be a wrapper.
        /// </summary>
        private IDrawingContext outerContext;
        private IDrawingContext parentContext;
        /// <summary>
        /// Snapshot of outerContext's drawing state, taken in Initialize and restored in Dispose.
        /// It is null after disposal, so a second disposing call skips both the balance checks and
        /// the restore.
        /// </summary>
        private IDrawingStateBlock stateBlock;

        /// <summary>
        /// Counts of clips and layers pushed through this wrapper and not yet popped. They never go
        /// below zero because the pop methods throw first.
        /// </summary>
        private int pushAxisAlignedClipCount;
        private int pushLayerCount;

        internal DrawingContext(IDrawingContext parentContext)
        {
            Initialize(parentContext);
        }

        /// <summary>
        /// Order matters here. The outer context's state is saved before any local setting changes,
        /// so the TextAntialiasMode assignment below is part of what Dispose rolls back.
        /// </summary>
        private void Initialize(IDrawingContext parentContext)
        {
            Validate.IsNotNull(parentContext, "parentContext");
            this.parentContext = parentContext;

            // GetOuterContext makes the factory and the saved state come from the innermost
            // context rather than from an intermediate wrapper.
            this.outerContext = GetOuterContext(this.parentContext);
            this.factory = this.outerContext.Factory;
            this.stateBlock = this.factory.CreateDrawingStateBlock(null, null);

            // This must happen before we init local state
            this.outerContext.SaveDrawingState(this.stateBlock);

            // A Default text antialias mode on the outer context is replaced with the resolved
            // process default. For example, it becomes Grayscale when the stored modes are both
            // Default, smoothing is on and the smoothing type is 1.
            if (this.outerContext.TextAntialiasMode == TextAntialiasMode.Default)
            {
                this.TextAntialiasMode = DefaultTextAntialiasMode;
            }

            // Text params are read, and set when missing, on parentContext rather than
            // outerContext. For a plain parent the two are the same object, and a wrapper parent's
            // setter forwards to the same outer context, so either way the outer context receives
            // the params.
            var textRenderingParams = parentContext.TextRenderingParams;

            if (textRenderingParams == null)
            {
                // Built from the four static text defaults plus the resolved
                // DefaultTextRenderingMode. The local reference is released by the using block
                // after the parent has been given the params.
                using (var newTextRenderingParams = TextRenderingParamsCache.Instance.GetParamsRef(defaultTextGamma, defaultTextEnhancedContrast, defaultTextClearTypeLevel, defaultTextPixelGeometry, DefaultTextRenderingMode))
                {
                    parentContext.TextRenderingParams = newTextRenderingParams;
                }
            }
        }

        /// <summary>
        /// Balance is verified before the saved state is restored, so a wrapper with outstanding
        /// pushes throws here instead of restoring. After the restore, the state block is freed and
        /// nulled.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.stateBlock != null)
            {
                // When both counts are nonzero, the combined message is used; otherwise the
                // message names whichever kind is left.
                if (this.pushAxisAlignedClipCount != 0 && this.pushLayerCount != 0)
                {
                    ExceptionUtil.ThrowInvalidOperationException(pushPopMismatchErrorMessage);
                }
                else if (this.pushAxisAlignedClipCount != 0)
                {
                    ExceptionUtil.ThrowInvalidOperationException(pushPopAxisAlignedClipMismatchErrorMessage);
                }
                else if (this.pushLayerCount != 0)
                {
                    ExceptionUtil.ThrowInvalidOperationException(pushPopLayerMismatchErrorMessage);
                }

                this.outerContext.RestoreDrawingState(this.stateBlock);
                DisposableUtil.Free(ref this.stateBlock);
            }

            base.Dispose(disposing);
        }

        public VectorFloat Dpi
        {
            get
            {
                VerifyAccess();
                return this.outerContext.Dpi;
            }
        }

        /// <summary>
        /// This and the other pass-through members check access and then act directly on
        /// outerContext. A change made through one wrapper is therefore visible through any other
        /// wrapper of the same outer context.
        /// </summary>
        public AntialiasMode AntialiasMode
        {
            get
            {
                VerifyAccess();
                return this.outerContext.AntialiasMode;
            }

            set
            {
                VerifyAccess();
                this.outerContext.AntialiasMode = value;
            }
        }

        public TupleStruct<Tag, Tag> Tags
        {
            get
            {
                VerifyAccess();
                return this.outerContext.Tags;
            }

            set
            {
                VerifyAccess();
                this.outerContext.Tags = value;
            }
        }

        public TextAntialiasMode TextAntialiasMode
        {
            get
            {
                VerifyAccess();
                return this.outerContext.TextAntialiasMode;
            }

            set
            {
                VerifyAccess();
                this.outerContext.TextAntialiasMode = value;
            }
        }

        public Matrix3x2Float Transform
        {
            get
            {
                VerifyAccess();
                return this.outerContext.Transform;
            }

            set
            {
                VerifyAccess();
                this.outerContext.Transform = value;
            }
        }

        /// <summary>
        /// Saving and restoring with a caller's block act on outerContext directly and leave this
        /// wrapper's own stateBlock untouched.
        /// </summary>
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            VerifyAccess();
            this.outerContext.SaveDrawingState(drawingStateBlock);
        }

        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            VerifyAccess();
            this.outerContext.RestoreDrawingState(drawingStateBlock);
        }

        public void Clear(ColorRgba128Float? clearColor = null)
        {
            VerifyAccess();
            this.outerContext.Clear(clearColor);
        }

        public void DrawEllipse(
            EllipseFloat ellipse,
            IBrush brush,
            float strokeWidth,
            IStrokeStyle strokeStyle)
        {
            VerifyAccess();
            this.outerContext.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        public void DrawGeometry(
            IGeometry geometry,
            IBrush brush,
            float strokeWidth,
            IStrokeStyle strokeStyle)
        {
            VerifyAccess();
            this.outerContext.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        public void DrawLine(
            Point2Float point0,
            Point2Float point1,
            IBrush brush,
            float strokeWidth,
            IStrokeStyle strokeStyle)
        {
            VerifyAccess();
            this.outerContext.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        public void DrawRectangle(
            RectFloat rect,
            IBrush brush,
            float strokeWidth,
            IStrokeStyle strokeStyle)
        {
            VerifyAccess();
            this.outerContext.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        {
            VerifyAccess();
            this.outerContext.FillEllipse(ellipse, brush);
        }

        public void FillRectangle(RectFloat rect, IBrush brush)
        {
            VerifyAccess();
            this.outerContext.FillRectangle(rect, brush);
        }

        public void Flush(out Tag tag1, out Tag tag2)
        {
            VerifyAccess();
            this.outerContext.Flush(out tag1, out tag2);
        }

        public int MaximumBitmapSize
        {
            get
            {
                VerifyAccess();
                return this.outerContext.MaximumBitmapSize;
            }
        }

        public Direct2DPixelFormat PixelFormat
        {
            get
            {
                VerifyAccess();
                return this.outerContext.PixelFormat;
            }
        }

        public SizeInt32 PixelSize
        {
            get
            {
                VerifyAccess();
                return this.outerContext.PixelSize;
            }
        }

        public SizeFloat Size
        {
            get
            {
                VerifyAccess();
                return this.outerContext.Size;
            }
        }

        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            VerifyAccess();
            return this.outerContext.IsSupported(renderTargetProperties);
        }

        public ISolidColorBrush CreateSolidColorBrush(
            ColorRgba128Float color,
            BrushProperties? brushProperties)
        {
            VerifyAccess();
            return this.outerContext.CreateSolidColorBrush(color, brushProperties);
        }

        public IDirect2DFactory Factory
        {
            get
            {
                VerifyAccess();
                return this.outerContext.Factory;
            }
        }

        public IDeviceBitmap CreateDeviceBitmap(
            SizeInt32 size,
            IntPtr srcData,
            int stride,
            BitmapProperties bitmapProperties)
        {
            VerifyAccess();
            return this.outerContext.CreateDeviceBitmap(size, srcData, stride, bitmapProperties);
        }

        public IDeviceBitmap CreateDeviceBitmapFromBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties? bitmapProperties)
        {
            VerifyAccess();
            return this.outerContext.CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);
        }

        public IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma? colorInterpolationGamma,
            ExtendMode? extendMode)
        {
            VerifyAccess();
            return this.outerContext.CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }

        public ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            VerifyAccess();
            return this.outerContext.CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        public ITextRenderingParams TextRenderingParams
        {
            get
            {
                VerifyAccess();
                return this.outerContext.TextRenderingParams;
            }

            set
            {
                VerifyAccess();
                this.outerContext.TextRenderingParams = value;
            }
        }

        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? destinationRectangle,
            float opacity,
            BitmapInterpolationMode interpolationMode,
            RectFloat? sourceRect)
        {
            VerifyAccess();
            this.outerContext.DrawBitmap(bitmap, destinationRectangle, opacity, interpolationMode, sourceRect);
        }

        public void DrawRoundedRectangle(
            RoundedRectFloat roundedRect,
            IBrush brush,
            float strokeWidth,
            IStrokeStyle strokeStyle)
        {
            VerifyAccess();
            this.outerContext.DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }

        public void DrawText(
            string theString,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IBrush defaultForegroundBrush,
            DrawTextOptions options,
            TextMeasuringMode measuringMode)
        {
            VerifyAccess();
            this.outerContext.DrawText(theString, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        public void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IBrush defaultForegroundBrush,
            DrawTextOptions options)
        {
            VerifyAccess();
            this.outerContext.DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }

        public IBitmapBrush CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties,
            BrushProperties? brushProperties)
        {
            VerifyAccess();
            return this.outerContext.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize,
            SizeInt32? desiredPixelSize,
            Direct2DPixelFormat? desiredPixelFormat,
            CompatibleRenderTargetOptions options)
        {
            VerifyAccess();
            return this.outerContext.CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        public ILayer CreateLayer(SizeFloat? size)
        {
            VerifyAccess();
            return this.outerContext.CreateLayer(size);
        }

        public IMesh CreateMesh()
        {
            VerifyAccess();
            return this.outerContext.CreateMesh();
        }

        public IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            BrushProperties? brushProperties, 
            IGradientStopCollection gradientStopCollection)
        {
            VerifyAccess();
            return this.outerContext.CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        public IDeviceBitmap CreateSharedBitmap(
            IDeviceBitmap bitmap,
            BitmapProperties? bitmapProperties)
        {
            VerifyAccess();
            return this.outerContext.CreateSharedBitmap(bitmap, bitmapProperties);
        }

        public IDeviceBitmap CreateSharedBitmap(
            IBitmapLock bitmapLock,
            BitmapProperties? bitmapProperties)
        {
            VerifyAccess();
            return this.outerContext.CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        public void FillGeometry(
            IGeometry geometry,
            IBrush brush,
            IBrush opacityBrush)
        {
            VerifyAccess();
            this.outerContext.FillGeometry(geometry, brush, opacityBrush);
        }

        public void FillMesh(IMesh mesh, IBrush brush)
        {
            VerifyAccess();
            this.outerContext.FillMesh(mesh, brush);
        }

        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            OpacityMaskContent content,
            RectFloat? destinationRectangle,
            RectFloat? sourceRectangle)
        {
            VerifyAccess();
            this.outerContext.FillOpacityMask(opacityMask, brush, content, destinationRectangle, sourceRectangle);
        }

        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        {
            VerifyAccess();
            this.outerContext.FillRoundedRectangle(roundedRect, brush);
        }

        /// <summary>
        /// Refuses to pop clips this wrapper did not push, even if the outer context holds clips
        /// pushed elsewhere. The count drops only after the outer pop returns, so a pop that throws
        /// leaves it unchanged.
        /// </summary>
        public void PopAxisAlignedClip()
        {
            VerifyAccess();

            if (this.pushAxisAlignedClipCount <= 0)
            {
                ExceptionUtil.ThrowInvalidOperationException(pushPopAxisAlignedClipMismatchErrorMessage);
            }

            this.outerContext.PopAxisAlignedClip();
            --this.pushAxisAlignedClipCount;
        }

        /// <summary>
        /// Follows the same rule as PopAxisAlignedClip but is tracked separately, so clips and
        /// layers are not interchangeable. For example, pushing one layer and then calling
        /// PopAxisAlignedClip throws.
        /// </summary>
        public void PopLayer()
        {
            VerifyAccess();

            if (this.pushLayerCount <= 0)
            {
                ExceptionUtil.ThrowInvalidOperationException(pushPopLayerMismatchErrorMessage);
            }

            this.outerContext.PopLayer();
            --this.pushLayerCount;
        }

        /// <summary>
        /// The push is counted only after the outer push returns, so a push that throws does not
        /// require a matching pop.
        /// </summary>
        public void PushAxisAlignedClip(
            RectFloat clipRect,
            AntialiasMode antialiasMode)
        {
            VerifyAccess();
            this.outerContext.PushAxisAlignedClip(clipRect, antialiasMode);
            ++this.pushAxisAlignedClipCount;
        }

        /// <summary>
        /// Layers are counted separately from clips, and Dispose throws if this count has not
        /// returned to zero.
        /// </summary>
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            VerifyAccess();
            this.outerContext.PushLayer(layer, layerParameters);
            ++this.pushLayerCount;
        }

        public bool IsInterpolationModeSupported(BitmapInterpolationMode mode)
        {
            VerifyAccess();
            bool ret = this.outerContext.IsInterpolationModeSupported(mode);
            return ret;
        }

        public bool SupportsResourceCaching
        {
            get
            {
                VerifyAccess();
                return this.outerContext.SupportsResourceCaching;
            }
        }

        public IObjectRef GetCachedOrCreateResource(IResourceSource resourceSource, Type interfaceType)
        {
            VerifyAccess();
            return this.outerContext.GetCachedOrCreateResource(resourceSource, interfaceType);
        }

        public IObjectRef TryGetCachedResource(IResourceSource resourceSource, Type interfaceType)
        {
            VerifyAccess();
            return this.outerContext.TryGetCachedResource(resourceSource, interfaceType);
        }
    }
}
