/*
 * Wraps an IDeviceContext4 and relays its members, and those of the interfaces the proxy also
 * implements (IDeviceContext1, IDeviceContext, IRenderTarget, IFactoryProperty), to the wrapped
 * object, reached as InnerRef. The class has no state of its own. Each property reads or writes
 * the inner object on every access, and each method passes its arguments through unchanged and
 * returns the inner result as is, without wrapping it. Where several interfaces declare a member
 * with the same name, the call first casts InnerRef to one interface, so that interface's member
 * is the one bound. Explicit implementations send calls made through an older interface to that
 * same interface on the inner object. The proxy enforces no call order, such as BeginDraw before
 * drawing and EndDraw after, and no push/pop balance; callers and the inner object keep those
 * rules.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Declares no fields, so every value read through the proxy comes from the inner object at the
    /// moment of the call, and nothing held here can go stale between calls.
    /// </summary>
    public class DeviceContext4Proxy : ObjectRefProxy<IDeviceContext4>, IDeviceContext4
    {
        /// <summary>
        /// Hands both arguments to the ObjectRefProxy base and checks nothing itself; what a null
        /// objectRef or a given proxyOptions value leads to is decided there.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceContext4Proxy(IDeviceContext4 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The public PrimitiveBlend goes through the IDeviceContext4 view. Calls made through a
        /// reference typed as IDeviceContext1 or IDeviceContext reach the explicit implementations
        /// further down instead, which forward through those views.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PrimitiveBlend;
            // The value is neither validated nor cached here, so a later get asks the inner object
            // again.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.PrimitiveBlend = value;
        }

        /// <summary>
        /// The created image source is returned unwrapped, so the caller holds the inner object's
        /// own result and not a proxy around it; the other Create methods behave the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(
            IBitmapSource bitmapSource, 
            ImageSourceLoadingOptions options, 
            AlphaMode alphaMode)
        {
            return InnerRef.CreateImageSourceFromBitmapSource(bitmapSource, options, alphaMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformedImageSource CreateTransformedImageSource(
            IImageSource source, 
            TransformedImageSourceProperties properties)
        {
            return InnerRef.CreateTransformedImageSource(source, properties);
        }

        /// <summary>
        /// Explicit implementation: a caller holding the proxy as IDeviceContext1 lands here, and
        /// the cast routes the inner call to the inner object's IDeviceContext1 member, so each
        /// interface level stays paired with the same level on the inner object.
        /// </summary>
        PrimitiveBlend IDeviceContext1.PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext1)InnerRef).PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDeviceContext1)InnerRef).PrimitiveBlend = value;
        }

        /// <summary>
        /// The cast binds the call to IDeviceContext1's declaration. An omitted flatteningTolerance
        /// stays null, because the proxy supplies no number of its own; what null means is up to
        /// the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(
            IGeometry geometry, 
            float? flatteningTolerance = null)
        {
            return ((IDeviceContext1)InnerRef).CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        /// <summary>
        /// These defaults (stroke width 1, no stroke style, null tolerance) apply only when the
        /// call's static type is DeviceContext4Proxy. A call made through the interface uses the
        /// interface's defaults, because C# takes default arguments from the declaration the call
        /// binds to.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(
            IGeometry geometry, 
            float strokeWidth = 1f, 
            IStrokeStyle? strokeStyle = null, 
            float? flatteningTolerance = null)
        {
            return ((IDeviceContext1)InnerRef).CreateStrokedGeometryRealization(
                geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        /// <summary>
        /// Unlike the two realization factories above, this calls InnerRef with no cast, so the
        /// IDeviceContext4 view resolves the name.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
        {
            InnerRef.DrawGeometryRealization(geometryRealization, brush);
        }

        /// <summary>
        /// Getter only: the proxy offers no way to change the device, and each read returns the
        /// inner object's current value.
        /// </summary>
        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Device;
        }

        /// <summary>
        /// Explicit implementation for callers that hold the proxy as IDeviceContext; it forwards
        /// through the inner object's IDeviceContext member in the same way as the IDeviceContext1
        /// version above.
        /// </summary>
        PrimitiveBlend IDeviceContext.PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext)InnerRef).PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDeviceContext)InnerRef).PrimitiveBlend = value;
        }

        public RenderingControls RenderingControls
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RenderingControls;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.RenderingControls = value;
        }

        /// <summary>
        /// UnitMode, like Dpi further down, lives only in the inner object. A change made through
        /// the proxy or directly on the inner object is therefore seen through both.
        /// </summary>
        public UnitMode UnitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.UnitMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.UnitMode = value;
        }

        /// <summary>
        /// pSrcData and stride are passed through untouched. The proxy neither reads the buffer nor
        /// checks that stride and size agree, so those preconditions belong to the inner object.
        /// This overload takes BitmapProperties1 and returns IDeviceBitmap1; the IRenderTarget
        /// overload below takes BitmapProperties and returns IDeviceBitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap1 CreateBitmap(
            SizeInt32 size, 
            void* pSrcData, 
            int stride, 
            BitmapProperties1 bitmapProperties)
        {
            return ((IDeviceContext)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        /// <summary>
        /// The IRenderTarget overload further down has the same first parameter, so only the type
        /// of the properties argument (BitmapProperties1? here, BitmapProperties? there) tells the
        /// two apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateBitmap(
            IBitmapSource bitmapSource, 
            BitmapProperties1? bitmapProperties = null)
        {
            return ((IDeviceContext)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// Returns IBitmapBrush1. IRenderTarget declares the same parameters with return type
        /// IBitmapBrush, and C# cannot cover both with one method, so that one has its own explicit
        /// implementation below.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush1 CreateBitmapBrush(
            IDeviceBitmap bitmap, 
            BitmapBrushProperties? bitmapBrushProperties = null, 
            BrushProperties? brushProperties = null)
        {
            return ((IDeviceContext)InnerRef).CreateBitmapBrush(
                bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// Calls InnerRef without a cast, so the IDeviceContext4 view resolves it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
        {
            return InnerRef.CreateCommandList();
        }

        /// <summary>
        /// The stop list, startIndex and length go on unchecked: the proxy never compares them with
        /// the list's Count. The two color spaces, buffer precision, extend mode and interpolation
        /// mode are passed in the same order the caller gave them, and the result is an
        /// IGradientStopCollection1.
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
            return ((IDeviceContext)InnerRef).CreateGradientStopCollection(
                straightAlphaGradientStops, 
                startIndex, 
                length,
                preInterpolationSpace,
                postInterpolationSpace,
                bufferPrecision, 
                extendMode, 
                colorInterpolationMode);
        }

        /// <summary>
        /// imageBrushProperties has no default and must be given. brushProperties may be left out,
        /// and null is then passed on.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(
            IDeviceImage image, 
            ImageBrushProperties imageBrushProperties,
            BrushProperties? brushProperties = null)
        {
            return ((IDeviceContext)InnerRef).CreateImageBrush(
                image, imageBrushProperties, brushProperties);
        }

        /// <summary>
        /// This overload has no default for bitmapProperties, while the IRenderTarget overload for
        /// IDxgiSurface below does. So a one-argument call CreateSharedBitmap(surface) can only
        /// bind to that one, and it returns IDeviceBitmap, not IDeviceBitmap1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateSharedBitmap(IDxgiSurface surface, BitmapProperties1? bitmapProperties)
        {
            return ((IDeviceContext)InnerRef).CreateSharedBitmap(surface, bitmapProperties);
        }

        /// <summary>
        /// perspectiveTransform is the only parameter this overload adds over the five-parameter
        /// DrawBitmap further down. Omitted rectangles and the transform are passed as null,
        /// opacity as 1 and interpolation as Linear.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap, 
            RectFloat? dstRect = null, 
            float opacity = 1, 
            InterpolationMode interpolationMode = InterpolationMode.Linear, 
            RectFloat? srcRect = null, 
            Matrix4x4Float? perspectiveTransform = null)
        {
            ((IDeviceContext)InnerRef).DrawBitmap(
                bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(
            IDeviceImage image, 
            Point2Float? targetOffset = null, 
            RectFloat? imageRect = null, 
            InterpolationMode interpolationMode = InterpolationMode.Linear, 
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            ((IDeviceContext)InnerRef).DrawImage(
                image, targetOffset, imageRect, interpolationMode, compositeMode);
        }

        /// <summary>
        /// The IRenderTarget FillOpacityMask below also takes an OpacityMaskContent, placed before
        /// the optional rectangles. A call that supplies a content value binds there; one without
        /// it binds here and goes through IDeviceContext.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask, 
            IBrush brush, 
            RectFloat? dstRect = null, 
            RectFloat? srcRect = null)
        {
            ((IDeviceContext)InnerRef).FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        /// <summary>
        /// Both bounds queries forward only the image. The proxy applies no transform of its own,
        /// so any difference between local and world bounds comes from the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image)
        {
            return InnerRef.GetImageLocalBounds(image);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image)
        {
            return InnerRef.GetImageWorldBounds(image);
        }

        /// <summary>
        /// The proxy keeps no copy of the target. GetTarget returns what the inner object reports,
        /// including a target set with SetTarget through another reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetTarget()
        {
            return InnerRef.GetTarget();
        }

        /// <summary>
        /// effect, input and inputRect are passed on as given; the proxy checks input against no
        /// count of the effect's inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect)
        {
            InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);
        }

        /// <summary>
        /// IsBufferPrecisionSupported and IsDxgiFormatSupported below are pure queries forwarded to
        /// the inner object; their answers are not cached, so each call asks again.
        /// </summary>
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
        /// The parameters type picks the overload: LayerParameters1 binds here and goes through
        /// IDeviceContext, while LayerParameters binds to the IRenderTarget PushLayer below.
        /// Neither overload counts pushes, so matching each push with PopLayer is left to callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters1 layerParameters)
        {
            ((IDeviceContext)InnerRef).PushLayer(layer, layerParameters);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage target)
        {
            InnerRef.SetTarget(target);
        }

        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.AntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.AntialiasMode = value;
        }

        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Dpi;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Dpi = value;
        }

        /// <summary>
        /// MaximumBitmapSize, PixelFormat, PixelSize and Size have getters only, so nothing in the
        /// proxy can change them.
        /// </summary>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.MaximumBitmapSize;
        }

        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelFormat;
        }

        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelSize;
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Size;
        }

        /// <summary>
        /// This is the same (Tag, Tag) tuple type that EndDraw and Flush return; the proxy only
        /// relays it.
        /// </summary>
        public (Tag, Tag) Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Tags;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Tags = value;
        }

        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.TextAntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.TextAntialiasMode = value;
        }

        /// <summary>
        /// The setter hands the matrix to the inner object as is. Any composing with the current
        /// transform must be done by the caller before assigning.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Transform = value;
        }

        /// <summary>
        /// BeginDraw, the drawing calls and EndDraw all reach the same inner object in the order
        /// the caller makes them, and the proxy adds no check that BeginDraw came first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            InnerRef.BeginDraw();
        }

        /// <summary>
        /// Clear takes no color; the form that takes one is Fill further down.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            InnerRef.Clear();
        }

        /// <summary>
        /// IRenderTarget form of the raw-pointer CreateBitmap. As with the IDeviceContext form
        /// above, the buffer and stride are not inspected here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(
            SizeInt32 size, 
            void* pSrcData, 
            int stride, 
            BitmapProperties bitmapProperties)
        {
            return ((IRenderTarget)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(
            IBitmapSource bitmapSource, 
            BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);
        }

        /// <summary>
        /// This is the explicit IRenderTarget version that the public CreateBitmapBrush needs.
        /// Callers holding an IRenderTarget reach it, and the cast sends them to the inner object's
        /// IRenderTarget member, so they get an IBitmapBrush.
        /// </summary>
        IBitmapBrush IRenderTarget.CreateBitmapBrush(
            IDeviceBitmap bitmap, 
            BitmapBrushProperties? bitmapBrushProperties, 
            BrushProperties? brushProperties)
        {
            return ((IRenderTarget)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <summary>
        /// All four arguments are optional. Nulls and None pass through unchanged, so the size or
        /// format that an omitted value produces is chosen by the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null, 
            SizeInt32? desiredPixelSize = null, 
            DevicePixelFormat? desiredPixelFormat = null, 
            CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        {
            return ((IRenderTarget)InnerRef).CreateCompatibleRenderTarget(
                desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        /// <summary>
        /// Gamma-based form: colorInterpolationGamma defaults to StandardRgb and extendMode to
        /// Clamp. It returns IGradientStopCollection, while the color-space form above returns
        /// IGradientStopCollection1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops, 
            int startIndex, 
            int length,
            Gamma colorInterpolationGamma = Gamma.StandardRgb,
            ExtendMode extendMode = ExtendMode.Clamp)
        {
            return ((IRenderTarget)InnerRef).CreateGradientStopCollection(
                gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = null)
        {
            return ((IRenderTarget)InnerRef).CreateLayer(size);
        }

        /// <summary>
        /// brushProperties is nullable but has no default, so callers must pass it explicitly, even
        /// if only as null; the same holds for CreateRadialGradientBrush.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties, 
            BrushProperties? brushProperties, 
            IGradientStopCollection gradientStopCollection)
        {
            return ((IRenderTarget)InnerRef).CreateLinearGradientBrush(
                linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// Goes through InnerRef with no cast; only IRenderTarget-style calls that share names need
        /// one.
        /// </summary>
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
            return ((IRenderTarget)InnerRef).CreateRadialGradientBrush(
                radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <summary>
        /// The three IRenderTarget CreateSharedBitmap overloads differ only in the source type: a
        /// bitmap lock, a device bitmap or a DXGI surface. Each passes a null default for the
        /// properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmap, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDxgiSurface surface, BitmapProperties? bitmapProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSharedBitmap(surface, bitmapProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSolidColorBrush(color, brushProperties);
        }

        /// <summary>
        /// Five-argument form without perspectiveTransform. Like the six-argument overload, it
        /// forwards through the IDeviceContext view of the inner object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap, 
            RectFloat? dstRect = null, 
            float opacity = 1, 
            InterpolationMode interpolationMode = InterpolationMode.Linear, 
            RectFloat? srcRect = null)
        {
            ((IDeviceContext)InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect);
        }

        /// <summary>
        /// The stroked shape methods here and below share strokeWidth 1 and a null stroke style as
        /// defaults, and each forwards through IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(
            EllipseFloat ellipse, 
            IBrush brush, 
            float strokeWidth = 1, 
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(
            IGeometry geometry, 
            IBrush brush, 
            float strokeWidth = 1, 
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(
            Point2Float point0,
            Point2Float point1,
            IBrush brush, 
            float strokeWidth = 1, 
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(
            RectFloat rect, 
            IBrush brush, 
            float strokeWidth = 1, 
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(
            RoundedRectFloat roundedRect,
            IBrush brush, 
            float strokeWidth = 1, 
            IStrokeStyle? strokeStyle = null)
        {
            ((IRenderTarget)InnerRef).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <summary>
        /// No defaults here, so options and measuringMode must always be given. This call uses
        /// InnerRef directly, while DrawTextLayout below casts to IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(
            string text, 
            PaintDotNet.DirectWrite.ITextFormat textFormat, 
            RectFloat layoutRect, 
            IBrush defaultForegroundBrush, 
            DrawTextOptions options, 
            PaintDotNet.DirectWrite.TextMeasuringMode measuringMode)
        {
            InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        /// <summary>
        /// options defaults to EnableColorFont when the call is made through the proxy's own type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(
            Point2Float origin,
            PaintDotNet.DirectWrite.ITextLayout textLayout, 
            IBrush defaultForegroundBrush, 
            DrawTextOptions options = DrawTextOptions.EnableColorFont)
        {
            ((IRenderTarget)InnerRef).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }

        /// <summary>
        /// Returns the inner EndDraw tuple unchanged. Once the proxy has forwarded the call, it
        /// neither inspects the tuple nor throws on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) EndDraw()
        {
            return InnerRef.EndDraw();
        }

        /// <summary>
        /// The color is passed as a ColorRgba128Float without conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(ColorRgba128Float clearColor)
        {
            InnerRef.Fill(clearColor);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        {
            InnerRef.FillEllipse(ellipse, brush);
        }

        /// <summary>
        /// opacityBrush is optional, and an omitted one reaches the inner object as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush? opacityBrush = null)
        {
            ((IRenderTarget)InnerRef).FillGeometry(geometry, brush, opacityBrush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
        {
            InnerRef.FillMesh(mesh, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask, 
            IBrush brush, 
            OpacityMaskContent content, 
            RectFloat? dstRect = null, 
            RectFloat? srcRect = null)
        {
            ((IRenderTarget)InnerRef).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
        {
            InnerRef.FillRectangle(rect, brush);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        {
            InnerRef.FillRoundedRectangle(roundedRect, brush);
        }

        /// <summary>
        /// Returns the same (Tag, Tag) shape as EndDraw, relayed without inspection.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) Flush()
        {
            return InnerRef.Flush();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
        {
            return InnerRef.GetTextRenderingParams();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return InnerRef.IsSupported(renderTargetProperties);
        }

        /// <summary>
        /// Pops and pushes of the axis-aligned clip go straight through, and the proxy keeps no
        /// clip stack, so pairing PushAxisAlignedClip with PopAxisAlignedClip is the caller's job.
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
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            ((IRenderTarget)InnerRef).PushLayer(layer, layerParameters);
        }

        /// <summary>
        /// Both calls take a caller-owned IDrawingStateBlock. The proxy stores nothing between
        /// SaveDrawingState and RestoreDrawingState, so the block passed in is what carries the
        /// state.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            InnerRef.RestoreDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            InnerRef.SaveDrawingState(drawingStateBlock);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams value)
        {
            InnerRef.SetTextRenderingParams(value);
        }

        /// <summary>
        /// The out argument goes straight into the inner call, so effect holds whatever the inner
        /// method assigned. The returned InteropErrorInfo is the inner one, and the proxy neither
        /// inspects it nor throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Interop.InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect)
        {
            return InnerRef.TryCreateEffect(effectID, out effect);
        }

        /// <summary>
        /// Public Factory returns IDirect2DFactory1. IFactoryProperty declares Factory with type
        /// IDirect2DFactory, which needs the explicit implementation below.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// Callers holding the proxy as IFactoryProperty land here, and the cast reads the inner
        /// object's IFactoryProperty member rather than its IDirect2DFactory1 one.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
