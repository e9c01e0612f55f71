/*
 * Each member of IDeviceContext5, and of the interfaces it inherits, is forwarded to the object
 * reached through InnerRef, which comes from the ObjectRefProxy base that the constructor hands
 * the wrapped reference and options to. The class keeps no fields of its own, so nothing is
 * cached: each property read or write and each drawing call goes straight to the inner object at
 * the moment it is made. Where several inherited interfaces declare members with the same name,
 * InnerRef is cast to IDeviceContext1, IDeviceContext or IRenderTarget so that the matching
 * interface member on the inner object is invoked. Members that differ only in return type are
 * written as explicit interface implementations.
 */
using System.Collections.Generic;
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies;

/// <summary>
/// Implements the interface purely by delegation; any behaviour, validation or failure comes from
/// InnerRef, not from this class.
/// </summary>
public class DeviceContext5Proxy
    : ObjectRefProxy<IDeviceContext5>,
      IDeviceContext5
{
#pragma warning disable IDE0060 // Remove unused parameter
    /// <summary>
    /// Both arguments go to the base constructor unchanged and the body adds nothing, so all
    /// wrapping behaviour lives in ObjectRefProxy.
    /// </summary>
    public DeviceContext5Proxy(IDeviceContext5 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }
#pragma warning restore IDE0060 // Remove unused parameter

    /// <summary>
    /// The stream and viewport size pass through untouched; this proxy neither reads, seeks nor
    /// disposes the stream.
    /// </summary>
    public ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize) => InnerRef.CreateSvgDocument(inputXmlStream, viewportSize);

    public void DrawSvgDocument(ISvgDocument svgDocument) => InnerRef.DrawSvgDocument(svgDocument);

    /// <summary>
    /// This public property serves callers typed as the proxy or IDeviceContext5; the explicit
    /// versions below serve callers holding IDeviceContext1 or IDeviceContext.
    /// </summary>
    public PrimitiveBlend PrimitiveBlend { get => InnerRef.PrimitiveBlend; set => InnerRef.PrimitiveBlend = value; }

    public IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(IBitmapSource bitmapSource, ImageSourceLoadingOptions options, AlphaMode alphaMode) => InnerRef.CreateImageSourceFromBitmapSource(bitmapSource, options, alphaMode);

    public ITransformedImageSource CreateTransformedImageSource(IImageSource source, TransformedImageSourceProperties properties) => InnerRef.CreateTransformedImageSource(source, properties);

    /// <summary>
    /// Casting InnerRef to IDeviceContext1 makes the inner object's own IDeviceContext1
    /// implementation answer, even if it implements that interface explicitly.
    /// </summary>
    PrimitiveBlend IDeviceContext1.PrimitiveBlend { get => ((IDeviceContext1)InnerRef).PrimitiveBlend; set => ((IDeviceContext1)InnerRef).PrimitiveBlend = value; }
    
    /// <summary>
    /// Optional-parameter defaults in C# come from the static type at the call site, so the null
    /// tolerance here applies only to calls made through the proxy type; interface-typed callers
    /// get the interface's defaults.
    /// </summary>
    public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = null)
        => ((IDeviceContext1)InnerRef).CreateFilledGeometryRealization(geometry, flatteningTolerance);
    
    /// <summary>
    /// A stroke width of 1 and a null style are this method's defaults. Whatever the caller passes
    /// is forwarded as is, without range checks.
    /// </summary>
    public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1, IStrokeStyle? strokeStyle = null, float? flatteningTolerance = null)
        => ((IDeviceContext1)InnerRef).CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
    
    public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
        => InnerRef.DrawGeometryRealization(geometryRealization, brush);

    public IDevice Device => InnerRef.Device;

    /// <summary>
    /// The same value as the public PrimitiveBlend, but routed through the IDeviceContext member of
    /// the inner object.
    /// </summary>
    PrimitiveBlend IDeviceContext.PrimitiveBlend { get => ((IDeviceContext)InnerRef).PrimitiveBlend; set => ((IDeviceContext)InnerRef).PrimitiveBlend = value; }

    public RenderingControls RenderingControls { get => InnerRef.RenderingControls; set => InnerRef.RenderingControls = value; }

    public UnitMode UnitMode { get => InnerRef.UnitMode; set => InnerRef.UnitMode = value; }

    /// <summary>
    /// This overload takes BitmapProperties1 and returns IDeviceBitmap1. The BitmapProperties
    /// overload further down returns IDeviceBitmap, and the compiler picks between them by the
    /// properties argument's type. The pointer and stride are not checked here.
    /// </summary>
    public unsafe IDeviceBitmap1 CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties1 bitmapProperties)
        => ((IDeviceContext)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);

    /// <summary>
    /// A BitmapProperties1 argument selects this overload, which returns IDeviceBitmap1. A
    /// BitmapProperties argument selects the IRenderTarget version instead.
    /// </summary>
    public IDeviceBitmap1 CreateBitmap(
        IBitmapSource bitmapSource,
        BitmapProperties1? bitmapProperties = null)
        => ((IDeviceContext)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);

    /// <summary>
    /// Returns IBitmapBrush1. The IRenderTarget overload with identical parameters returns
    /// IBitmapBrush, so it has to be implemented explicitly further down.
    /// </summary>
    public IBitmapBrush1 CreateBitmapBrush(
        IDeviceBitmap bitmap,
        BitmapBrushProperties? bitmapBrushProperties = null,
        BrushProperties? brushProperties = null)
        => ((IDeviceContext)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

    public ICommandList CreateCommandList()
        => InnerRef.CreateCommandList();

    /// <summary>
    /// startIndex and length pick a slice of the stop list; for example 2 and 3 would pass stops 2
    /// through 4. The slice is forwarded without bounds checks here.
    /// </summary>
    public IGradientStopCollection1 CreateGradientStopCollection(
        IReadOnlyList<GradientStopFloat> straightAlphaGradientStops,
        int startIndex,
        int length,
        ColorSpace preInterpolationSpace,
        ColorSpace postInterpolationSpace,
        BufferPrecision bufferPrecision,
        ExtendMode extendMode,
        ColorInterpolationMode colorInterpolationMode)
        => ((IDeviceContext)InnerRef).CreateGradientStopCollection(straightAlphaGradientStops, startIndex, length, preInterpolationSpace, postInterpolationSpace, bufferPrecision, extendMode, colorInterpolationMode);

    public IImageBrush CreateImageBrush(IDeviceImage image, ImageBrushProperties imageBrushProperties, BrushProperties? brushProperties = null)
        => ((IDeviceContext)InnerRef).CreateImageBrush(image, imageBrushProperties, brushProperties);

    /// <summary>
    /// properties has no default here, while the IRenderTarget overload for a surface defaults it
    /// to null. A call with only a surface therefore binds to that other overload and returns
    /// IDeviceBitmap.
    /// </summary>
    public IDeviceBitmap1 CreateSharedBitmap(IDxgiSurface surface, BitmapProperties1? bitmapProperties)
        => ((IDeviceContext)InnerRef).CreateSharedBitmap(surface, bitmapProperties);

    /// <summary>
    /// With perspectiveTransform null this behaves like the five-parameter overload, which itself
    /// routes here.
    /// </summary>
    public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = null, float opacity = 1, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = null, Matrix4x4Float? perspectiveTransform = null)
        => ((IDeviceContext)InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform);

    /// <summary>
    /// Null targetOffset and imageRect are forwarded as null rather than replaced by a computed
    /// point or rectangle.
    /// </summary>
    public void DrawImage(IDeviceImage image, Point2Float? targetOffset = null, RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver)
        => ((IDeviceContext)InnerRef).DrawImage(image, targetOffset, imageRect, interpolationMode, compositeMode);

    /// <summary>
    /// This is the IDeviceContext form, with no OpacityMaskContent. The IRenderTarget form taking a
    /// content value is further down.
    /// </summary>
    public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect = null, RectFloat? srcRect = null)
        => ((IDeviceContext)InnerRef).FillOpacityMask(opacityMask, brush, dstRect, srcRect);

    public RectFloat GetImageLocalBounds(IDeviceImage image)
        => InnerRef.GetImageLocalBounds(image);

    public RectFloat GetImageWorldBounds(IDeviceImage image)
        => InnerRef.GetImageWorldBounds(image);

    public IDeviceImage GetTarget()
        => InnerRef.GetTarget();

    public void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect)
        => InnerRef.InvalidateEffectInputRectangle(effect, input, inputRect);

    public bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision)
        => InnerRef.IsBufferPrecisionSupported(bufferPrecision);

    public bool IsDxgiFormatSupported(DxgiFormat format)
        => InnerRef.IsDxgiFormatSupported(format);

    /// <summary>
    /// LayerParameters1 selects the IDeviceContext PushLayer; LayerParameters selects the
    /// IRenderTarget one.
    /// </summary>
    public void PushLayer(ILayer layer, LayerParameters1 layerParameters)
        => ((IDeviceContext)InnerRef).PushLayer(layer, layerParameters);

    public void SetTarget(IDeviceImage target)
        => InnerRef.SetTarget(target);

    public AntialiasMode AntialiasMode { get => InnerRef.AntialiasMode; set => InnerRef.AntialiasMode = value; }

    /// <summary>
    /// Reads and writes hit InnerRef on every access, so a value read here can change if another
    /// holder of the inner object sets it.
    /// </summary>
    public Vector2Float Dpi { get => InnerRef.Dpi; set => InnerRef.Dpi = value; }

    public int MaximumBitmapSize => InnerRef.MaximumBitmapSize;

    public DevicePixelFormat PixelFormat => InnerRef.PixelFormat;

    public SizeInt32 PixelSize => InnerRef.PixelSize;

    public SizeFloat Size => InnerRef.Size;

    /// <summary>
    /// The tag pair is stored on the inner object, which is the same source EndDraw and Flush take
    /// their returned pairs from.
    /// </summary>
    public (Tag, Tag) Tags { get => InnerRef.Tags; set => InnerRef.Tags = value; }

    public TextAntialiasMode TextAntialiasMode { get => InnerRef.TextAntialiasMode; set => InnerRef.TextAntialiasMode = value; }

    public Matrix3x2Float Transform { get => InnerRef.Transform; set => InnerRef.Transform = value; }

    /// <summary>
    /// The proxy does not check that calls are bracketed by BeginDraw and EndDraw; any such rule is
    /// enforced, if at all, by InnerRef.
    /// </summary>
    public void BeginDraw()
        => InnerRef.BeginDraw();

    public void Clear()
        => InnerRef.Clear();

    public unsafe IDeviceBitmap CreateBitmap(
        SizeInt32 size,
        void* pSrcData,
        int stride,
        BitmapProperties bitmapProperties)
        => ((IRenderTarget)InnerRef).CreateBitmap(size, pSrcData, stride, bitmapProperties);

    public IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties = null)
        => ((IRenderTarget)InnerRef).CreateBitmap(bitmapSource, bitmapProperties);

    /// <summary>
    /// Explicit because C# cannot overload by return type alone; an IRenderTarget caller gets
    /// IBitmapBrush from the same inner call shape.
    /// </summary>
    IBitmapBrush IRenderTarget.CreateBitmapBrush(
        IDeviceBitmap bitmap,
        BitmapBrushProperties? bitmapBrushProperties,
        BrushProperties? brushProperties)
        => ((IRenderTarget)InnerRef).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

    /// <summary>
    /// All four inputs may be left at their defaults; the nulls and None are passed to InnerRef as
    /// is.
    /// </summary>
    public IBitmapRenderTarget CreateCompatibleRenderTarget(
        SizeFloat? desiredSize = null,
        SizeInt32? desiredPixelSize = null,
        DevicePixelFormat? desiredPixelFormat = null,
        CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None)
        => ((IRenderTarget)InnerRef).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);

    /// <summary>
    /// The StandardRgb gamma and Clamp extend mode defaults apply only to calls through the proxy
    /// type.
    /// </summary>
    public IGradientStopCollection CreateGradientStopCollection(
        IReadOnlyList<GradientStopFloat> gradientStops,
        int startIndex,
        int length,
        Gamma colorInterpolationGamma = Gamma.StandardRgb,
        ExtendMode extendMode = ExtendMode.Clamp)
        => ((IRenderTarget)InnerRef).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);

    public ILayer CreateLayer(SizeFloat? size = null)
        => ((IRenderTarget)InnerRef).CreateLayer(size);

    public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        => ((IRenderTarget)InnerRef).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);

    public IMesh CreateMesh()
        => InnerRef.CreateMesh();

    public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        => ((IRenderTarget)InnerRef).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);

    /// <summary>
    /// There are three CreateSharedBitmap overloads in this block, chosen by source type: a bitmap
    /// lock, a device bitmap or a DXGI surface.
    /// </summary>
    public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = null)
        => ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmapLock, bitmapProperties);

    public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = null)
        => ((IRenderTarget)InnerRef).CreateSharedBitmap(bitmap, bitmapProperties);

    public IDeviceBitmap CreateSharedBitmap(IDxgiSurface surface, BitmapProperties? bitmapProperties = null)
        => ((IRenderTarget)InnerRef).CreateSharedBitmap(surface, bitmapProperties);

    public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties = null)
        => ((IRenderTarget)InnerRef).CreateSolidColorBrush(color, brushProperties);

    /// <summary>
    /// This render-target signature is served by the IDeviceContext DrawBitmap with an explicit
    /// null perspective transform, not by the IRenderTarget member.
    /// </summary>
    public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = null, float opacity = 1, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = null)
        => ((IDeviceContext)InnerRef).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect, perspectiveTransform: null);

    public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
        => ((IRenderTarget)InnerRef).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);

    public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
        => ((IRenderTarget)InnerRef).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);

    public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
        => ((IRenderTarget)InnerRef).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);

    public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
        => ((IRenderTarget)InnerRef).DrawRectangle(rect, brush, strokeWidth, strokeStyle);

    public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1, IStrokeStyle? strokeStyle = null)
        => ((IRenderTarget)InnerRef).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);

    public void DrawText(
        string text,
        ITextFormat textFormat,
        RectFloat layoutRect,
        IBrush defaultForegroundBrush,
        DrawTextOptions options,
        TextMeasuringMode measuringMode)
        => InnerRef.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);

    /// <summary>
    /// Color fonts are enabled by default unless the caller passes other options.
    /// </summary>
    public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
        => ((IRenderTarget)InnerRef).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);

    /// <summary>
    /// The returned tag pair comes straight from InnerRef; the proxy does not inspect it.
    /// </summary>
    public (Tag tagTop, Tag tagBottom) EndDraw()
        => InnerRef.EndDraw();

    public void Fill(ColorRgba128Float clearColor)
        => InnerRef.Fill(clearColor);

    public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        => InnerRef.FillEllipse(ellipse, brush);

    public void FillGeometry(IGeometry geometry, IBrush brush, IBrush? opacityBrush = null)
        => ((IRenderTarget)InnerRef).FillGeometry(geometry, brush, opacityBrush);

    public void FillMesh(IMesh mesh, IBrush brush)
        => InnerRef.FillMesh(mesh, brush);

    /// <summary>
    /// Content selects the IRenderTarget overload; omitting it selects the IDeviceContext one.
    /// </summary>
    public void FillOpacityMask(
        IDeviceBitmap opacityMask,
        IBrush brush,
        OpacityMaskContent content,
        RectFloat? dstRect = null,
        RectFloat? srcRect = null)
        => ((IRenderTarget)InnerRef).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);

    public void FillRectangle(RectFloat rect, IBrush brush)
        => InnerRef.FillRectangle(rect, brush);

    public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        => InnerRef.FillRoundedRectangle(roundedRect, brush);

    public (Tag tagTop, Tag tagBottom) Flush()
        => InnerRef.Flush();

    public ITextRenderingParams GetTextRenderingParams()
        => InnerRef.GetTextRenderingParams();

    public bool IsSupported(RenderTargetProperties renderTargetProperties)
        => InnerRef.IsSupported(renderTargetProperties);

    /// <summary>
    /// Push and pop calls are forwarded one by one. The proxy keeps no count of pushed clips or
    /// layers, so matching them is up to the caller and InnerRef.
    /// </summary>
    public void PopAxisAlignedClip()
        => InnerRef.PopAxisAlignedClip();

    public void PopLayer()
        => InnerRef.PopLayer();

    public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        => InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);

    public void PushLayer(ILayer layer, LayerParameters layerParameters)
        => ((IRenderTarget)InnerRef).PushLayer(layer, layerParameters);

    /// <summary>
    /// The state block is filled and read by the inner object; the proxy only passes it along.
    /// </summary>
    public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        => InnerRef.RestoreDrawingState(drawingStateBlock);

    public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        => InnerRef.SaveDrawingState(drawingStateBlock);

    public void SetTextRenderingParams(ITextRenderingParams value)
        => InnerRef.SetTextRenderingParams(value);

    /// <summary>
    /// The error info is returned unchanged and the out value is whatever InnerRef assigns. The
    /// proxy does not check either one before returning.
    /// </summary>
    public InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect)
        => InnerRef.TryCreateEffect(effectID, out effect);
    
    /// <summary>
    /// Public Factory returns IDirect2DFactory1, while the explicit IFactoryProperty member returns
    /// IDirect2DFactory from the inner object's own implementation of that interface.
    /// </summary>
    public IDirect2DFactory1 Factory => InnerRef.Factory;

    IDirect2DFactory IFactoryProperty.Factory => ((IFactoryProperty)InnerRef).Factory;
}
