/*
 * Describes a drawing context that combines the device-context members with resource creation:
 * bitmaps, brushes, gradient stop collections, layers, meshes, geometry realizations, command
 * lists and image sources. Most drawing methods take optional parameters whose defaults give the
 * common case, such as a one-unit stroke or SourceOver composition. Drawing calls go between
 * BeginDraw and EndDraw, and pushed clips and layers pop in reverse order. The last three methods
 * obtain resources from an IResourceProvider, and the cached forms also take an interface type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System;
using PaintDotNet.Direct2D;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by DrawingContext2Proxy.cs. BitmapProperties1 and LayerParameters1
// convert to BitmapProperties and LayerParameters, so the proxy's version-1 CreateBitmap,
// CreateSharedBitmap and PushLayer forms reach the ones below.
internal interface IDrawingContext2
    : IDeviceContext2, IDrawingContext1, IDeviceContext1, IDrawingContext, IDeviceContext, IRenderTarget, IFactoryProperty, IObjectRef
{
    IDeviceContext2 GetDeviceContext();

    IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(IBitmapSource bitmapSource, ImageSourceLoadingOptions options, AlphaMode alphaMode);

    ITransformedImageSource CreateTransformedImageSource(IImageSource source, TransformedImageSourceProperties properties);

    /// <summary>
    /// Direct2D keeps the flattened result in the realization, so drawing it repeatedly with
    /// DrawGeometryRealization skips re-flattening the geometry.
    /// </summary>
    IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = null);

    /// <summary>
    /// A stroked realization is fixed to the width and stroke style it was built with, so drawing
    /// with another width needs a new realization.
    /// </summary>
    IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null, float? flatteningTolerance = null);

    void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush);

    IDevice Device { get; }

    RenderingControls RenderingControls { get; set; }

    /// <summary>
    /// Chooses whether coordinates are read as DIPs or as pixels.
    /// </summary>
    UnitMode UnitMode { get; set; }



    ICommandList CreateCommandList();

    /// <summary>
    /// Stops are taken as straight alpha. startIndex and length pick a range, so startIndex 2 and
    /// length 3 use stops 2, 3 and 4 of the list.
    /// </summary>
    IGradientStopCollection1 CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> straightAlphaGradientStops, int startIndex, int length, ColorSpace preInterpolationSpace, ColorSpace postInterpolationSpace, BufferPrecision bufferPrecision, ExtendMode extendMode, ColorInterpolationMode colorInterpolationMode);

    IImageBrush CreateImageBrush(IDeviceImage image, ImageBrushProperties imageBrushProperties, BrushProperties? brushProperties = null);


    void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect = null, float opacity = 1.0f, InterpolationMode interpolationMode = InterpolationMode.Linear, RectFloat? srcRect = null, Matrix4x4Float? perspectiveTransform = null);

    /// <summary>
    /// SourceOver, the default, blends the image over what the target already holds.
    /// </summary>
    void DrawImage(IDeviceImage image, Point2Float? targetOffset = null, RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver);

    /// <summary>
    /// Unlike the overload further down, this one takes no OpacityMaskContent.
    /// </summary>
    void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect = null, RectFloat? srcRect = null);

    RectFloat GetImageLocalBounds(IDeviceImage image);

    RectFloat GetImageWorldBounds(IDeviceImage image);

    IDeviceImage GetTarget();

    void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect);

    bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision);

    bool IsDxgiFormatSupported(DxgiFormat format);


    void SetTarget(IDeviceImage target);

    AntialiasMode AntialiasMode { get; set; }

    /// <summary>
    /// Dpi sets the DIP-to-pixel scale: at 192 DPI, 10 DIPs span 20 pixels.
    /// </summary>
    Vector2Float Dpi { get; set; }

    int MaximumBitmapSize { get; }

    DevicePixelFormat PixelFormat { get; }

    SizeInt32 PixelSize { get; }

    SizeFloat Size { get; }

    (Tag Tag1, Tag Tag2) Tags { get; set; }

    TextAntialiasMode TextAntialiasMode { get; set; }

    Matrix3x2Float Transform { get; set; }

    void BeginDraw();

    void Clear();

    /// <summary>
    /// pSrcData holds rows stride bytes apart. stride is at least the row width in bytes, so 100
    /// pixels of a 4-byte format need 400 or more.
    /// </summary>
    unsafe IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, BitmapProperties bitmapProperties);

    IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties = null);

    IBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize = null, SizeInt32? desiredPixelSize = null, DevicePixelFormat? desiredPixelFormat = null, CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None);

    /// <summary>
    /// Interpolates in the given gamma and takes no color spaces or buffer precision, unlike the
    /// IGradientStopCollection1 form above.
    /// </summary>
    IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> gradientStops, int startIndex, int length, Gamma colorInterpolationGamma = Gamma.StandardRgb, ExtendMode extendMode = ExtendMode.Clamp);

    ILayer CreateLayer(SizeFloat? size = null);

    ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection);

    IMesh CreateMesh();

    IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection);

    /// <summary>
    /// The CreateSharedBitmap overloads build a bitmap over an existing bitmap lock, device bitmap
    /// or DXGI surface instead of fresh pixel data.
    /// </summary>
    IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = null);

    IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = null);

    IDeviceBitmap CreateSharedBitmap(IDxgiSurface surface, BitmapProperties? bitmapProperties = null);

    ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties = null);

    void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

    void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

    void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

    void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

    void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle strokeStyle = null);

    void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, TextMeasuringMode measuringMode);

    /// <summary>
    /// Defaults to EnableColorFont, so color glyphs render in color unless options say otherwise;
    /// DrawText has no such default.
    /// </summary>
    void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont);

    (Tag Tag1, Tag Tag2) EndDraw();

    void Fill(ColorRgba128Float clearColor);

    void FillEllipse(EllipseFloat ellipse, IBrush brush);

    void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush = null);

    void FillMesh(IMesh mesh, IBrush brush);

    void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, RectFloat? dstRect = null, RectFloat? srcRect = null);

    void FillRectangle(RectFloat rect, IBrush brush);

    void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush);

    (Tag Tag1, Tag Tag2) Flush();

    ITextRenderingParams GetTextRenderingParams();

    bool IsSupported(RenderTargetProperties renderTargetProperties);

    void PopAxisAlignedClip();

    void PopLayer();

    void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode);

    /// <summary>
    /// Each PushLayer needs a matching PopLayer. Layers and axis-aligned clips nest, so they pop in
    /// reverse order of pushing.
    /// </summary>
    void PushLayer(ILayer layer, LayerParameters layerParameters);

    void RestoreDrawingState(IDrawingStateBlock drawingStateBlock);

    void SaveDrawingState(IDrawingStateBlock drawingStateBlock);

    void SetTextRenderingParams(ITextRenderingParams value);

    InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect);

    IDirect2DFactory1 Factory { get; }

    /// <summary>
    /// Of the three resource methods, only the two cache-related ones take the wanted interface
    /// type as well as the provider.
    /// </summary>
    IObjectRef CreateResource(IResourceProvider resourceProvider);

    IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType);

    IObjectRef TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType);
}
