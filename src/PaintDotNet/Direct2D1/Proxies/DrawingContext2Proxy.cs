/////////////////////////////////////////////////////////////////////////////////
//                                                                             //
//  THIS IS GENERATED AUTOMATICALLY, DO NOT MODIFY.                            //
//                                                                             //
/////////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Wraps an IDrawingContext2 and forwards every method and property to the wrapped object
    /// returned by InnerRef. It adds no logic and holds no fields of its own, so all drawing state,
    /// such as target, transform, DPI, layers and cached resources, lives in the wrapped object.
    /// The public members serve IDrawingContext2 and the interfaces it inherits. Members declared
    /// by more than one of those interfaces are also implemented explicitly, casting InnerRef to
    /// the matching interface so each interface view reaches its own declaration on the wrapped
    /// object. Calls pass through in the caller's order, so any sequencing the wrapped context
    /// needs, such as begin and end of drawing or balanced pushes and pops, stays the caller's
    /// duty. The AggressiveInlining hints ask the JIT to fold each one-line forward into its
    /// caller.
    /// </summary>
    internal class DrawingContext2Proxy
        : ObjectRefProxy<IDrawingContext2>
        , IDrawingContext2
    {
        /// <summary>
        /// Hands the wrapped object and the options straight to the ObjectRefProxy base. The body
        /// is empty because the proxy keeps no state beyond what the base stores.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawingContext2Proxy(
            IDrawingContext2 objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(
                objectRef,
                proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceContext2 GetDeviceContext()
        {
            // Returns the IDeviceContext2 view. The explicit IDrawingContext1 and IDrawingContext
            // versions below forward to their own interface's GetDeviceContext, so callers holding
            // a base interface get that interface's return type.
            return InnerRef.GetDeviceContext();
        }

        /// <summary>
        /// This public property serves IDeviceContext2.PrimitiveBlend. The same property is also
        /// declared by IDeviceContext1 and IDeviceContext, which are implemented explicitly further
        /// down.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The cast fixes which interface's declaration is read. This getter and the
                // explicit ones for IDeviceContext1 and IDeviceContext each reach their own
                // counterpart on the wrapped object.
                return ((IDeviceContext2)InnerRef).PrimitiveBlend;
            }

            // Writes through the same IDeviceContext2 view as the getter, so set and get address
            // the same declaration on the wrapped object.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                ((IDeviceContext2)InnerRef).PrimitiveBlend = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(
            IBitmapSource bitmapSource,
            ImageSourceLoadingOptions options,
            AlphaMode alphaMode)
        {
            // Forwards all three arguments unchanged. Loading options and alpha mode are
            // interpreted by the wrapped context, not here.
            return InnerRef.CreateImageSourceFromBitmapSource(
                bitmapSource,
                options,
                alphaMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformedImageSource CreateTransformedImageSource(
            IImageSource source,
            TransformedImageSourceProperties properties)
        {
            // The returned transformed source comes straight from the wrapped context and is
            // handed back without being wrapped in another proxy, as with every factory method in
            // this class.
            return InnerRef.CreateTransformedImageSource(
                source,
                properties);
        }

        /// <summary>
        /// Explicit IDrawingContext1 implementation, reached only through an IDrawingContext1-typed
        /// reference. It casts InnerRef so the wrapped object's IDrawingContext1 method runs and an
        /// IDeviceContext1 is returned, rather than the IDeviceContext2 of the public method.
        /// </summary>
        IDeviceContext1 IDrawingContext1.GetDeviceContext()
        {
            return ((IDrawingContext1)InnerRef).GetDeviceContext();
        }

        /// <summary>
        /// Explicit IDeviceContext1 view of PrimitiveBlend. Each accessor casts InnerRef to
        /// IDeviceContext1, so the read or write goes to that interface's declaration on the
        /// wrapped object.
        /// </summary>
        PrimitiveBlend IDeviceContext1.PrimitiveBlend
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IDeviceContext1)InnerRef).PrimitiveBlend;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                ((IDeviceContext1)InnerRef).PrimitiveBlend = value;
            }
        }

        /// <summary>
        /// A null flatteningTolerance is passed on as null rather than replaced with a number, so
        /// the proxy imposes no tolerance of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(
            IGeometry geometry,
            float? flatteningTolerance = null)
        {
            return InnerRef.CreateFilledGeometryRealization(
                geometry,
                flatteningTolerance);
        }

        /// <summary>
        /// Defaults are taken from the declared type at the call site. A call on a
        /// DrawingContext2Proxy reference that omits strokeWidth sends 1.0f, while a call through
        /// the interface uses the interface's defaults. Editing the values here therefore does not
        /// change interface callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(
            IGeometry geometry,
            float strokeWidth = 1.0f,
            IStrokeStyle strokeStyle = null,
            float? flatteningTolerance = null)
        {
            return InnerRef.CreateStrokedGeometryRealization(
                geometry,
                strokeWidth,
                strokeStyle,
                flatteningTolerance);
        }

        /// <summary>
        /// Draws a realization such as one built by the two methods above. The realization and the
        /// brush are forwarded as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(
            IGeometryRealization geometryRealization,
            IBrush brush)
        {
            InnerRef.DrawGeometryRealization(
                geometryRealization,
                brush);
        }

        /// <summary>
        /// Explicit IDrawingContext version of GetDeviceContext. It returns the base IDeviceContext
        /// view from the wrapped object's own IDrawingContext method.
        /// </summary>
        IDeviceContext IDrawingContext.GetDeviceContext()
        {
            return ((IDrawingContext)InnerRef).GetDeviceContext();
        }

        /// <summary>
        /// Only a getter is exposed, so the device cannot be replaced through the proxy.
        /// </summary>
        public IDevice Device
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Device;
            }
        }

        /// <summary>
        /// Explicit IDeviceContext view of PrimitiveBlend, the third of the three routes to this
        /// property. The casts keep each route on its own interface declaration.
        /// </summary>
        PrimitiveBlend IDeviceContext.PrimitiveBlend
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IDeviceContext)InnerRef).PrimitiveBlend;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                ((IDeviceContext)InnerRef).PrimitiveBlend = value;
            }
        }

        /// <summary>
        /// The proxy stores nothing, so every read asks the wrapped context at that moment. There
        /// is no copy here that could go stale after a write.
        /// </summary>
        public RenderingControls RenderingControls
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.RenderingControls;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                InnerRef.RenderingControls = value;
            }
        }

        public UnitMode UnitMode
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.UnitMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                InnerRef.UnitMode = value;
            }
        }

        /// <summary>
        /// Pointer overload: pSrcData and stride are passed on untouched, so the memory must stay
        /// valid for the duration of the call. It is selected by passing BitmapProperties1 and
        /// returns IDeviceBitmap1. The overload taking BitmapProperties returns IDeviceBitmap
        /// instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap1 CreateBitmap(
            SizeInt32 size,
            void* pSrcData,
            int stride,
            BitmapProperties1 bitmapProperties)
        {
            return InnerRef.CreateBitmap(
                size,
                pSrcData,
                stride,
                bitmapProperties);
        }

        /// <summary>
        /// Selected by a BitmapProperties1? argument. A null value is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties1? bitmapProperties = null)
        {
            return InnerRef.CreateBitmap(
                bitmapSource,
                bitmapProperties);
        }

        /// <summary>
        /// This public CreateBitmapBrush returns IBitmapBrush1 and casts InnerRef to IDeviceContext
        /// to call that interface's version. IRenderTarget callers reach the explicit method
        /// further down, which returns IBitmapBrush.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush1 CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties = null,
            BrushProperties? brushProperties = null)
        {
            return ((IDeviceContext)InnerRef).CreateBitmapBrush(
                bitmap,
                bitmapBrushProperties,
                brushProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
        {
            return InnerRef.CreateCommandList();
        }

        /// <summary>
        /// The extended gradient overload, chosen by passing two ColorSpace values, a precision, an
        /// extend mode and an interpolation mode. All eight arguments, including startIndex and
        /// length, pass through without checks here, so the proxy does no range validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection1 CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> straightAlphaGradientStops,
            int startIndex,
            int length,
            ColorSpace preInterpolationSpace,
            ColorSpace postInterpolationSpace,
            BufferPrecision bufferPrecision,
            ExtendMode extendMode,
            ColorInterpolationMode colorInterpolationMode)
        {
            return InnerRef.CreateGradientStopCollection(
                straightAlphaGradientStops,
                startIndex,
                length,
                preInterpolationSpace,
                postInterpolationSpace,
                bufferPrecision,
                extendMode,
                colorInterpolationMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(
            IDeviceImage image,
            ImageBrushProperties imageBrushProperties,
            BrushProperties? brushProperties = null)
        {
            return InnerRef.CreateImageBrush(
                image,
                imageBrushProperties,
                brushProperties);
        }

        /// <summary>
        /// Unlike the IDxgiSurface overload taking BitmapProperties? further down, bitmapProperties
        /// has no default here. A call passing only a surface, such as CreateSharedBitmap(surface),
        /// resolves to that other overload and yields IDeviceBitmap. Passing a BitmapProperties1
        /// value picks this one and yields IDeviceBitmap1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateSharedBitmap(
            IDxgiSurface surface,
            BitmapProperties1? bitmapProperties)
        {
            return InnerRef.CreateSharedBitmap(
                surface,
                bitmapProperties);
        }

        /// <summary>
        /// The full DrawBitmap, including perspectiveTransform. Null dstRect, srcRect and
        /// perspectiveTransform are forwarded as nulls, and opacity 1.0f with Linear interpolation
        /// are the proxy-level defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            RectFloat? srcRect = null,
            Matrix4x4Float? perspectiveTransform = null)
        {
            InnerRef.DrawBitmap(
                bitmap,
                dstRect,
                opacity,
                interpolationMode,
                srcRect,
                perspectiveTransform);
        }

        /// <summary>
        /// SourceOver compositing and Linear interpolation are the defaults only when the call is
        /// made on the proxy type. targetOffset and imageRect are forwarded as given, null
        /// included.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset = null,
            RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            InnerRef.DrawImage(
                image,
                targetOffset,
                imageRect,
                interpolationMode,
                compositeMode);
        }

        /// <summary>
        /// This four-argument FillOpacityMask is distinct from the overload further down that also
        /// takes an OpacityMaskContent. Each forwards to its own counterpart on the wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null)
        {
            InnerRef.FillOpacityMask(
                opacityMask,
                brush,
                dstRect,
                srcRect);
        }

        /// <summary>
        /// This query and the world-bounds query below are both answered by the wrapped context.
        /// The proxy applies no transform of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image)
        {
            return InnerRef.GetImageLocalBounds(
                image);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image)
        {
            return InnerRef.GetImageWorldBounds(
                image);
        }

        /// <summary>
        /// Pairs with SetTarget below. Both reach the wrapped context, and no target is cached in
        /// the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget()
        {
            return InnerRef.GetTarget();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(
            IEffect effect,
            int input,
            RectFloat inputRect)
        {
            InnerRef.InvalidateEffectInputRectangle(
                effect,
                input,
                inputRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        {
            return InnerRef.IsBufferPrecisionSupported(bufferPrecision);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(DxgiFormat format)
        {
            return InnerRef.IsDxgiFormatSupported(format);
        }

        /// <summary>
        /// The PushLayer overload taking LayerParameters1. The LayerParameters overload further
        /// down is chosen by the type of the struct passed, and both forward unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(
            ILayer layer,
            LayerParameters1 layerParameters)
        {
            InnerRef.PushLayer(
                layer,
                layerParameters);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage target)
        {
            InnerRef.SetTarget(
                target);
        }

        public AntialiasMode AntialiasMode
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.AntialiasMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                InnerRef.AntialiasMode = value;
            }
        }

        /// <summary>
        /// Dpi is read and written on the wrapped context on every access, with no caching in the
        /// proxy.
        /// </summary>
        public Vector2Float Dpi
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Dpi;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                InnerRef.Dpi = value;
            }
        }

        /// <summary>
        /// This and the following size and format properties have getters only. They report the
        /// wrapped context's values and cannot be set through the proxy.
        /// </summary>
        public int MaximumBitmapSize
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.MaximumBitmapSize;
            }
        }

        public DevicePixelFormat PixelFormat
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.PixelFormat;
            }
        }

        public SizeInt32 PixelSize
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.PixelSize;
            }
        }

        public SizeFloat Size
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Size;
            }
        }

        /// <summary>
        /// A pair of Tag values, forwarded whole in both directions. EndDraw and Flush further down
        /// return the same tuple type.
        /// </summary>
        public (Tag Tag1, Tag Tag2) Tags
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Tags;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                InnerRef.Tags = value;
            }
        }

        public TextAntialiasMode TextAntialiasMode
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.TextAntialiasMode;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                InnerRef.TextAntialiasMode = value;
            }
        }

        public Matrix3x2Float Transform
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Transform;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                InnerRef.Transform = value;
            }
        }

        /// <summary>
        /// BeginDraw and EndDraw pass straight through with no tracking in the proxy, so a missing
        /// or doubled call is not detected here. In Direct2D, drawing calls belong between the two.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            InnerRef.BeginDraw();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            InnerRef.Clear();
        }

        /// <summary>
        /// The IRenderTarget-level pointer overload, chosen by a BitmapProperties argument and
        /// returning IDeviceBitmap. Like the BitmapProperties1 form, it passes the pointer and
        /// stride on untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(
            SizeInt32 size,
            void* pSrcData,
            int stride,
            BitmapProperties bitmapProperties)
        {
            return InnerRef.CreateBitmap(
                size,
                pSrcData,
                stride,
                bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties? bitmapProperties = null)
        {
            return InnerRef.CreateBitmap(
                bitmapSource,
                bitmapProperties);
        }

        /// <summary>
        /// Explicit IRenderTarget implementation, reached only through an IRenderTarget-typed
        /// reference. It casts InnerRef to IRenderTarget so the wrapped object's
        /// IBitmapBrush-returning method runs instead of the IBitmapBrush1 form above. Callers here
        /// get the interface's optional defaults.
        /// </summary>
        IBitmapBrush IRenderTarget.CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties,
            BrushProperties? brushProperties)
        {
            return ((IRenderTarget)InnerRef).CreateBitmapBrush(
                bitmap,
                bitmapBrushProperties,
                brushProperties);
        }

        /// <summary>
        /// All four arguments default to null or None and are forwarded as given. A call with none
        /// of them sends three nulls and CompatibleRenderTargetOptions.None to the wrapped context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            DevicePixelFormat? desiredPixelFormat = null,
            CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        {
            return InnerRef.CreateCompatibleRenderTarget(
                desiredSize,
                desiredPixelSize,
                desiredPixelFormat,
                options);
        }

        /// <summary>
        /// The shorter gradient overload, with StandardRgb gamma and Clamp extend as proxy-level
        /// defaults. It returns IGradientStopCollection, the type the linear and radial brush
        /// factories below take.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma colorInterpolationGamma = Gamma.StandardRgb,
            ExtendMode extendMode = ExtendMode.Clamp)
        {
            return InnerRef.CreateGradientStopCollection(
                gradientStops,
                startIndex,
                length,
                colorInterpolationGamma,
                extendMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = null)
        {
            return InnerRef.CreateLayer(size);
        }

        /// <summary>
        /// brushProperties is nullable but has no default here, as in the radial version below, so
        /// callers without brush properties must pass null explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return InnerRef.CreateLinearGradientBrush(
                linearGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return InnerRef.CreateMesh();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            return InnerRef.CreateRadialGradientBrush(
                radialGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        /// <summary>
        /// The three CreateSharedBitmap overloads starting here differ by source type (bitmap lock,
        /// device bitmap, DXGI surface) and are chosen by the first argument's type. Each defaults
        /// bitmapProperties to null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IBitmapLock bitmapLock,
            BitmapProperties? bitmapProperties = null)
        {
            return InnerRef.CreateSharedBitmap(
                bitmapLock,
                bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IDeviceBitmap bitmap,
            BitmapProperties? bitmapProperties = null)
        {
            return InnerRef.CreateSharedBitmap(
                bitmap,
                bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(
            IDxgiSurface surface,
            BitmapProperties? bitmapProperties = null)
        {
            return InnerRef.CreateSharedBitmap(
                surface,
                bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(
            ColorRgba128Float color,
            BrushProperties? brushProperties = null)
        {
            return InnerRef.CreateSolidColorBrush(
                color,
                brushProperties);
        }

        /// <summary>
        /// Five-argument DrawBitmap without a perspective transform. It casts InnerRef to
        /// IDeviceContext and calls the six-argument form with null for perspectiveTransform, so it
        /// reaches the wrapped object's six-argument method rather than a five-argument one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            RectFloat? srcRect = null)
        {
            ((IDeviceContext)InnerRef).DrawBitmap(
                bitmap,
                dstRect,
                opacity,
                interpolationMode,
                srcRect,
                null);
        }

        /// <summary>
        /// The outline draws from here down to DrawRoundedRectangle share proxy-level defaults of
        /// strokeWidth 1.0f and a null strokeStyle. These are forwarded along with the shape and
        /// brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(
            EllipseFloat ellipse,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle strokeStyle = null)
        {
            InnerRef.DrawEllipse(
                ellipse,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(
            IGeometry geometry,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle strokeStyle = null)
        {
            InnerRef.DrawGeometry(
                geometry,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(
            Point2Float point0,
            Point2Float point1,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle strokeStyle = null)
        {
            InnerRef.DrawLine(
                point0,
                point1,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(
            RectFloat rect,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle strokeStyle = null)
        {
            InnerRef.DrawRectangle(
                rect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(
            RoundedRectFloat roundedRect,
            IBrush brush,
            float strokeWidth = 1.0f,
            IStrokeStyle strokeStyle = null)
        {
            InnerRef.DrawRoundedRectangle(
                roundedRect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        /// <summary>
        /// Every DrawText argument is required here, including options and measuring mode. The text
        /// and format are passed on unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(
            string text,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IBrush defaultForegroundBrush,
            DrawTextOptions options,
            TextMeasuringMode measuringMode)
        {
            InnerRef.DrawText(
                text,
                textFormat,
                layoutRect,
                defaultForegroundBrush,
                options,
                measuringMode);
        }

        /// <summary>
        /// Takes a prebuilt layout placed at an origin point, and defaults options to
        /// EnableColorFont when called on the proxy type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IBrush defaultForegroundBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            InnerRef.DrawTextLayout(
                origin,
                textLayout,
                defaultForegroundBrush,
                options);
        }

        /// <summary>
        /// Returns the wrapped context's tag pair unchanged. The proxy does not inspect it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag Tag1, Tag Tag2) EndDraw()
        {
            return InnerRef.EndDraw();
        }

        /// <summary>
        /// Fill takes a color, whereas Clear above takes none. Both forward with nothing added.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor)
        {
            InnerRef.Fill(clearColor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(
            EllipseFloat ellipse,
            IBrush brush)
        {
            InnerRef.FillEllipse(
                ellipse,
                brush);
        }

        /// <summary>
        /// opacityBrush defaults to null and is forwarded as null when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(
            IGeometry geometry,
            IBrush brush,
            IBrush opacityBrush = null)
        {
            InnerRef.FillGeometry(
                geometry,
                brush,
                opacityBrush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(
            IMesh mesh,
            IBrush brush)
        {
            InnerRef.FillMesh(
                mesh,
                brush);
        }

        /// <summary>
        /// Takes an OpacityMaskContent before the optional rectangles, which is how overload
        /// resolution tells it apart from the four-argument version above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            OpacityMaskContent content,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null)
        {
            InnerRef.FillOpacityMask(
                opacityMask,
                brush,
                content,
                dstRect,
                srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(
            RectFloat rect,
            IBrush brush)
        {
            InnerRef.FillRectangle(
                rect,
                brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(
            RoundedRectFloat roundedRect,
            IBrush brush)
        {
            InnerRef.FillRoundedRectangle(
                roundedRect,
                brush);
        }

        /// <summary>
        /// Returns the same tag-pair type as EndDraw and the Tags property, taken straight from the
        /// wrapped context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag Tag1, Tag Tag2) Flush()
        {
            return InnerRef.Flush();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
        {
            return InnerRef.GetTextRenderingParams();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(
            RenderTargetProperties renderTargetProperties)
        {
            return InnerRef.IsSupported(
                renderTargetProperties);
        }

        /// <summary>
        /// Clip and layer pushes and pops go through one by one, and the proxy keeps no stack.
        /// Balancing PushAxisAlignedClip with PopAxisAlignedClip, and PushLayer with PopLayer,
        /// rests on the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            InnerRef.PopAxisAlignedClip();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            InnerRef.PopLayer();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(
            RectFloat clipRect,
            AntialiasMode antialiasMode)
        {
            InnerRef.PushAxisAlignedClip(
                clipRect,
                antialiasMode);
        }

        /// <summary>
        /// The LayerParameters overload. The LayerParameters1 form near SetTarget is the other
        /// PushLayer, and both pair with the single PopLayer above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(
            ILayer layer,
            LayerParameters layerParameters)
        {
            InnerRef.PushLayer(
                layer,
                layerParameters);
        }

        /// <summary>
        /// RestoreDrawingState and SaveDrawingState both take a caller-owned state block. The proxy
        /// only forwards it, so the block's contents are read and written by the wrapped context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            InnerRef.RestoreDrawingState(
                drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            InnerRef.SaveDrawingState(
                drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams value)
        {
            InnerRef.SetTextRenderingParams(
                value);
        }

        /// <summary>
        /// The out parameter is passed straight through, so the caller receives whatever the
        /// wrapped context assigns to effect, alongside the returned InteropErrorInfo. The proxy
        /// adds no failure handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public InteropErrorInfo TryCreateEffect(
            EffectID effectID,
            out IEffect effect)
        {
            return InnerRef.TryCreateEffect(
                effectID,
                out effect);
        }

        /// <summary>
        /// The public Factory returns IDirect2DFactory1. The explicit IFactoryProperty.Factory
        /// below casts InnerRef so callers through that interface get the IDirect2DFactory
        /// declaration instead.
        /// </summary>
        public IDirect2DFactory1 Factory
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Factory;
            }
        }

        IDirect2DFactory IFactoryProperty.Factory
        {

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IFactoryProperty)InnerRef).Factory;
            }
        }

        /// <summary>
        /// The three resource methods forward the provider and, where given, the interface type.
        /// Since the proxy has no fields, any resource cache these consult belongs to the wrapped
        /// context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            return InnerRef.CreateResource(
                resourceProvider);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(
            IResourceProvider resourceProvider,
            Type interfaceType)
        {
            return InnerRef.GetCachedOrCreateResource(
                resourceProvider,
                interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(
            IResourceProvider resourceProvider,
            Type interfaceType)
        {
            // Returns the wrapped context's result directly, including a null.
            return InnerRef.TryGetCachedResource(
                resourceProvider,
                interfaceType);
        }
    }
}
