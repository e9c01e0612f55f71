/*
 * Wraps an IDeviceContext1 reference and implements that same interface by forwarding every
 * property and method to the wrapped object, which the ObjectRefProxy base holds and exposes as
 * InnerRef. The proxy keeps no state of its own. Arguments pass through unchanged, and results
 * such as newly created brushes, bitmaps, layers and render targets come back exactly as the inner
 * object returns them, without being wrapped. Several inherited interfaces declare members with
 * the same name, so the code casts InnerRef to IDeviceContext or IRenderTarget to choose which one
 * is called.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// IDeviceContext1 brings in device-context, render-target and factory-property members.
    /// Members that clash across those interfaces appear once as public members and once more as
    /// explicit implementations.
    /// </summary>
    public class DeviceContext1Proxy
        : ObjectRefProxy<IDeviceContext1>, IDeviceContext1
    {
        /// <summary>
        /// Both arguments go straight to the base constructor. No check is made here, so a null
        /// objectRef and the effect of proxyOptions are handled by ObjectRefProxy alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceContext1Proxy(IDeviceContext1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Reads and writes InnerRef typed as IDeviceContext1. The explicit IDeviceContext version
        /// further down serves callers who hold the proxy through that interface.
        /// </summary>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.PrimitiveBlend = value;
        }

        /// <summary>
        /// A null flatteningTolerance is passed on as null. No value is substituted here, so the
        /// inner implementation chooses the tolerance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = null)
            => InnerRef.CreateFilledGeometryRealization(geometry, flatteningTolerance);

        /// <summary>
        /// The defaults apply only when the caller leaves the argument out: stroke width 1, no
        /// stroke style and a null tolerance. Values the caller does give are forwarded untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1, IStrokeStyle? strokeStyle = null, float? flatteningTolerance = null)
            => InnerRef.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);

        /// <summary>
        /// The realization goes to the inner context as received. The proxy does not check which
        /// context created it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
            => InnerRef.DrawGeometryRealization(geometryRealization, brush);

        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Device;
        }

        /// <summary>
        /// This explicit implementation is reached only through an IDeviceContext reference. It
        /// casts InnerRef to IDeviceContext, so it uses the inner object's own IDeviceContext
        /// member, even where that object implements it apart from the IDeviceContext1 one.
        /// </summary>
        PrimitiveBlend IDeviceContext.PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDeviceContext)InnerRef).PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDeviceContext)InnerRef).PrimitiveBlend = value;
        }

        /// <summary>
        /// Setters write straight through to InnerRef. A value set here can therefore be seen
        /// through any other reference to the same inner context.
        /// </summary>
        public RenderingControls RenderingControls
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RenderingControls;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.RenderingControls = value;
        }

        public UnitMode UnitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.UnitMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.UnitMode = value;
        }

        /// <summary>
        /// This unsafe overload passes pSrcData and stride through unchecked. The caller must keep
        /// the memory valid for the whole call and give a stride that matches size and the pixel
        /// format. Passing BitmapProperties1 rather than BitmapProperties selects this
        /// IDeviceContext overload, which returns IDeviceBitmap1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap1 CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties1 bitmapProperties)
            => ((IDeviceContext)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);

        /// <summary>
        /// A null bitmapProperties is forwarded as null and is not replaced with defaults here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateBitmap(Imaging.IBitmapSource bitmapSource, BitmapProperties1? bitmapProperties = null)
            => ((IDeviceContext)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);

        /// <summary>
        /// This public version returns IBitmapBrush1. The IRenderTarget version takes the same
        /// parameters but returns IBitmapBrush, and C# cannot overload on return type alone, so
        /// that one is implemented explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush1 CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties = null, BrushProperties? brushProperties = null)
            => ((IDeviceContext)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ICommandList CreateCommandList()
            => InnerRef.CreateCommandList();

        /// <summary>
        /// startIndex and length pick out a slice of straightAlphaGradientStops. For example,
        /// startIndex 2 and length 3 covers elements 2, 3 and 4. The proxy does not check the slice
        /// bounds against the list's count.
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
            => ((IDeviceContext)InnerRef).CreateGradientStopCollection(
                straightAlphaGradientStops,
                startIndex,
                length,
                preInterpolationSpace,
                postInterpolationSpace,
                bufferPrecision,
                extendMode,
                colorInterpolationMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IImageBrush CreateImageBrush(IDeviceImage image, ImageBrushProperties imageBrushProperties, BrushProperties? brushProperties = null)
            => ((IDeviceContext)InnerRef).CreateImageBrush(image, imageBrushProperties, brushProperties);

        /// <summary>
        /// This overload has no default for bitmapProperties. A call that gives only a surface can
        /// therefore bind only to the IRenderTarget overload that takes BitmapProperties and
        /// returns IDeviceBitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap1 CreateSharedBitmap(Dxgi.IDxgiSurface surface, BitmapProperties1? bitmapProperties)
            => ((IDeviceContext)InnerRef).CreateSharedBitmap(surface, bitmapProperties);

        /// <summary>
        /// This is the only DrawBitmap that lets the caller pass perspectiveTransform. The
        /// IRenderTarget overload without it also ends in this same IDeviceContext call.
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
                bitmap,
                dstRect,
                opacity,
                interpolationMode,
                srcRect,
                perspectiveTransform);
        }

        /// <summary>
        /// Null targetOffset and imageRect are forwarded as null. When omitted, interpolation
        /// defaults to Linear and compositing to SourceOver.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawImage(
            IDeviceImage image,
            Point2Float? targetOffset = null,
            RectFloat? imageRect = null,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            CompositeMode compositeMode = CompositeMode.SourceOver)
        {
            ((IDeviceContext)InnerRef).DrawImage(
                image,
                targetOffset,
                imageRect,
                interpolationMode,
                compositeMode);
        }

        /// <summary>
        /// This overload has no OpacityMaskContent parameter and goes to IDeviceContext. The
        /// overload that takes a content value goes to IRenderTarget instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null)
        {
            ((IDeviceContext)InnerRef).FillOpacityMask(
                opacityMask,
                brush,
                dstRect,
                srcRect);
        }

        /// <summary>
        /// Each bounds query calls the inner context anew and nothing is cached, so each result
        /// follows that context's state at the time of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageLocalBounds(IDeviceImage image)
            => InnerRef.GetImageLocalBounds(image);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RectFloat GetImageWorldBounds(IDeviceImage image)
            => InnerRef.GetImageWorldBounds(image);

        /// <summary>
        /// The return type is nullable, so callers must allow for a context that has no target set.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage? GetTarget()
            => InnerRef.GetTarget();

        /// <summary>
        /// The input index and rectangle are forwarded without any range check against the effect's
        /// inputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect)
            => InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
            => InnerRef.IsBufferPrecisionSupported(bufferPrecision);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDxgiFormatSupported(Dxgi.DxgiFormat format)
            => InnerRef.IsDxgiFormatSupported(format);

        /// <summary>
        /// The LayerParameters1 overload goes to IDeviceContext and the LayerParameters overload
        /// goes to IRenderTarget. Each push is undone by the single PopLayer, and the proxy does
        /// not count pushes against pops.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters1 layerParameters)
            => ((IDeviceContext)InnerRef).PushLayer(layer, layerParameters);

        /// <summary>
        /// Null is accepted and forwarded, which matches the nullable GetTarget result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTarget(IDeviceImage? target)
            => InnerRef.SetTarget(target);

        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.AntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.AntialiasMode = value;
        }

        /// <summary>
        /// The getter and setter forward directly, so a change in DPI made elsewhere on the inner
        /// context shows up here at once.
        /// </summary>
        public Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Dpi;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Dpi = value;
        }

        /// <summary>
        /// This property and the ones that follow are read-only and report the inner context's
        /// values at the time of each read.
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
        /// Tags is a pair of Tag values, the same tuple type that EndDraw and Flush return.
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

        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Transform = value;
        }

        /// <summary>
        /// The proxy does not record whether drawing has begun. Pairing BeginDraw with EndDraw is
        /// left to the caller and the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
            => InnerRef.BeginDraw();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
            => InnerRef.Clear();

        /// <summary>
        /// The type of the properties argument, BitmapProperties here, selects this IRenderTarget
        /// overload over the BitmapProperties1 overload that returns IDeviceBitmap1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties bitmapProperties)
            => ((IRenderTarget)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateBitmap(Imaging.IBitmapSource bitmapSource, BitmapProperties? bitmapProperties = null)
            => ((IRenderTarget)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);

        /// <summary>
        /// This is implemented explicitly because its parameters match the public CreateBitmapBrush
        /// while its return type differs. It can only be called through an IRenderTarget reference.
        /// </summary>
        IBitmapBrush IRenderTarget.CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
            => ((IRenderTarget)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            DevicePixelFormat? desiredPixelFormat = null,
            CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        {
            // Every size and format argument can be null and is forwarded as null. options
            // defaults to None.
            return ((IRenderTarget)InnerRef).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma colorInterpolationGamma = Gamma.StandardRgb,
            ExtendMode extendMode = ExtendMode.Clamp)
        {
            // This IRenderTarget overload takes a Gamma instead of color spaces, buffer precision
            // and interpolation mode. It defaults to Gamma.StandardRgb and ExtendMode.Clamp.
            return ((IRenderTarget)InnerRef).CreateGradientStopCollection(
                gradientStops,
                startIndex,
                length,
                colorInterpolationGamma,
                extendMode);
        }

        /// <summary>
        /// A null size is forwarded as null and is not replaced with the target's size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size = null)
            => ((IRenderTarget)InnerRef).CreateLayer(size);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            // brushProperties is nullable but has no default, so callers must pass it, null
            // included, before gradientStopCollection.
            return ((IRenderTarget)InnerRef).CreateLinearGradientBrush(
                linearGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
            => InnerRef.CreateMesh();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection)
        {
            // This works like the linear gradient method: the nullable brushProperties has to be
            // given explicitly.
            return ((IRenderTarget)InnerRef).CreateRadialGradientBrush(
                radialGradientBrushProperties,
                brushProperties,
                gradientStopCollection);
        }

        /// <summary>
        /// The three CreateSharedBitmap overloads differ only in the source type: a bitmap lock, a
        /// device bitmap or a DXGI surface. All three return IDeviceBitmap through IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(Imaging.IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = null)
            => ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmapLock, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = null)
            => ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmap, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(Dxgi.IDxgiSurface surface, BitmapProperties? bitmapProperties = null)
            => ((IRenderTarget)InnerRef).CreateSharedBitmap(surface, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(
            Imaging.ColorRgba128Float color,
            BrushProperties? brushProperties = null)
        {
            return ((IRenderTarget)InnerRef).CreateSolidColorBrush(color, brushProperties);
        }

        /// <summary>
        /// This render-target overload has no perspectiveTransform parameter. It forwards to the
        /// IDeviceContext DrawBitmap with null for that argument, so both overloads reach the inner
        /// object through the same method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1,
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
        /// The outline shape methods share defaults of stroke width 1 and no stroke style, and
        /// forward through IRenderTarget.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
            => ((IRenderTarget)InnerRef).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
            => ((IRenderTarget)InnerRef).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
            => ((IRenderTarget)InnerRef).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
            => ((IRenderTarget)InnerRef).DrawRectangle(rect, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
            => ((IRenderTarget)InnerRef).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(
            string text,
            DirectWrite.ITextFormat textFormat,
            RectFloat layoutRect,
            IBrush defaultForegroundBrush,
            DrawTextOptions options,
            DirectWrite.TextMeasuringMode measuringMode)
        {
            // Unlike most members here, this call uses InnerRef without a cast. No defaults are
            // declared, so callers must pass options and measuringMode.
            InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        /// <summary>
        /// When left out, options defaults to EnableColorFont.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, DirectWrite.ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
            => ((IRenderTarget)InnerRef).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);

        /// <summary>
        /// The returned tag pair is passed back unchanged from the inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) EndDraw()
            => InnerRef.EndDraw();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(Imaging.ColorRgba128Float clearColor)
            => InnerRef.Fill(clearColor);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
            => InnerRef.FillEllipse(ellipse, brush);

        /// <summary>
        /// A null opacityBrush is forwarded as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush? opacityBrush = null)
            => ((IRenderTarget)InnerRef).FillGeometry(geometry, brush, opacityBrush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
            => InnerRef.FillMesh(mesh, brush);

        /// <summary>
        /// This overload needs an OpacityMaskContent value and goes to IRenderTarget, unlike the
        /// IDeviceContext overload above that has no content parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            OpacityMaskContent content,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null)
        {
            ((IRenderTarget)InnerRef).FillOpacityMask(
                opacityMask,
                brush,
                content,
                dstRect,
                srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
            => InnerRef.FillRectangle(rect, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
            => InnerRef.FillRoundedRectangle(roundedRect, brush);

        /// <summary>
        /// Flush returns the same tag pair type as EndDraw and passes the inner result through.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (Tag, Tag) Flush()
            => InnerRef.Flush();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams GetTextRenderingParams()
            => InnerRef.GetTextRenderingParams();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
            => InnerRef.IsSupported(renderTargetProperties);

        /// <summary>
        /// The proxy does not track clip pushes, so this pop must match an earlier
        /// PushAxisAlignedClip on the same inner context.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
            => InnerRef.PopAxisAlignedClip();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
            => InnerRef.PopLayer();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
            => InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
            => ((IRenderTarget)InnerRef).PushLayer(layer, layerParameters);

        /// <summary>
        /// The caller supplies the state block. SaveDrawingState fills it from the inner context
        /// and RestoreDrawingState applies it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
            => InnerRef.RestoreDrawingState(drawingStateBlock);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
            => InnerRef.SaveDrawingState(drawingStateBlock);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams value)
            => InnerRef.SetTextRenderingParams(value);

        /// <summary>
        /// The inner object's error info is returned as given, and effect is set from the inner
        /// object's out argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Interop.InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect)
            => InnerRef.TryCreateEffect(effectID, out effect);

        /// <summary>
        /// The public Factory returns IDirect2DFactory1. The IFactoryProperty version returns
        /// IDirect2DFactory, and because only the return type differs it must be explicit.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
