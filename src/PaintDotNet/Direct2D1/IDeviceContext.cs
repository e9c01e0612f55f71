/*
 * Declares the managed contract for a Direct2D device context, bound to the native
 * ID2D1DeviceContext by the NativeInterface attribute. A caller picks an output with SetTarget,
 * then brackets Draw, Fill, Clear and the clip and layer calls between BeginDraw and EndDraw.
 * Properties such as Transform, UnitMode, Dpi and the antialias modes stay on the context and
 * shape every later drawing call. The Create methods return brushes, bitmaps, meshes, layers and
 * other objects tied to this context's device, which are then passed back into the drawing
 * methods.
 */
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by IDeviceContextProxy.cs; the factory, effect, colour context and lookup
// table members come from the base interfaces.

/// <summary>
/// A Direct2D device context: draws into its target image (a bitmap, a window, a GDI device
/// context or a command list) between BeginDraw and EndDraw, and creates the resources that are
/// bound to its device.
/// </summary>
[NativeInterface<ID2D1DeviceContext>]
public unsafe interface IDeviceContext
    : IDirect2DResource,
      IDeviceEffectFactory,
      IDeviceColorContextFactory,
      ILookupTable3DFactory
{
    /// <summary>
    /// Governs geometry and bitmap edges only; text is governed separately by TextAntialiasMode.
    /// </summary>
    AntialiasMode AntialiasMode { get; set; }

    IDevice Device { get; }

    /// <summary>
    /// Converts device-independent units to pixels when UnitMode is in DIPs: at 96 DPI one unit is
    /// one pixel, at 192 DPI a 10-unit line covers 20 pixels.
    /// </summary>
    Vector2Float Dpi { get; set; }

    BufferPrecision EffectBufferPrecision { get; set; }

    SizeInt32 EffectTileSize { get; set; }

    bool IsDrawing { get; }

    /// <summary>
    /// A bitmap wider or taller than this cannot be created on this device.
    /// </summary>
    int MaximumBitmapSize { get; }

    DevicePixelFormat PixelFormat { get; }

    /// <summary>
    /// Counted in pixels, unlike Size below, which is in DIPs: a 200 by 100 pixel target at 192 DPI
    /// has a Size of 100 by 50.
    /// </summary>
    SizeInt32 PixelSize { get; }

    PrimitiveBlend PrimitiveBlend { get; set; }

    SizeFloat Size { get; }

    TextAntialiasMode TextAntialiasMode { get; set; }

    /// <summary>
    /// Applies to each later drawing call, not to ones already issued.
    /// </summary>
    Matrix3x2Float Transform { get; set; }

    /// <summary>
    /// Chooses whether coordinates are read as DIPs (scaled by Dpi) or as raw pixels.
    /// </summary>
    UnitMode UnitMode { get; set; }

    /// <summary>
    /// Must precede any drawing call and be paired with one EndDraw; drawing is batched until then.
    /// </summary>
    void BeginDraw();

    void BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset = null, in RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear);

    void Clear(in ColorRgba128Float? clearColor = null);

    /// <summary>
    /// The stride is the byte count of one source row, so a 100-pixel-wide 32-bit source needs a
    /// stride of at least 400.
    /// </summary>
    IDeviceBitmap CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties);

    IDeviceBitmap CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = null);

    IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties = null, in BrushProperties? brushProperties = null);

    IDeviceBitmap CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties);

    /// <summary>
    /// The returned list records drawing while it is set as the target, and can later be drawn as
    /// an image.
    /// </summary>
    ICommandList CreateCommandList();

    /// <summary>
    /// Gives an offscreen context on the same device, so resources made here can be drawn there and
    /// its output brought back.
    /// </summary>
    ICompatibleDeviceContext CreateCompatibleDeviceContext(SizeFloat? desiredSize = null, SizeInt32? desiredPixelSize = null, DevicePixelFormat? desiredPixelFormat = null, CompatibleDeviceContextOptions options = CompatibleDeviceContextOptions.None);

    /// <summary>
    /// A realization keeps the flattened geometry, so redrawing skips tessellation; a smaller
    /// tolerance gives more vertices and a closer fit to curves.
    /// </summary>
    IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance = null);

    IGradientMesh CreateGradientMesh(ReadOnlySpan<GradientMeshPatch> patches);

    IGradientStopCollection CreateGradientStopCollection(ReadOnlySpan<GradientStop> gradientStops, GradientStopGamma colorInterpolationGamma = GradientStopGamma.Srgb, ExtendMode extendMode = ExtendMode.Clamp);

    /// <summary>
    /// Takes straight-alpha stops and interpolates in the given colour spaces and precision, unlike
    /// the overload above.
    /// </summary>
    IGradientStopCollection CreateGradientStopCollection(ReadOnlySpan<GradientStop> straightAlphaGradientStops, DeviceColorSpace preInterpolationSpace, DeviceColorSpace postInterpolationSpace, BufferPrecision bufferPrecision = BufferPrecision.Float32, ExtendMode extendMode = ExtendMode.Clamp, ColorInterpolationMode colorInterpolationMode = ColorInterpolationMode.Premultiplied);

    IImageBrush CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties = null);

    IDeviceInk CreateInk(InkPoint startPoint);

    IDeviceInkStyle CreateInkStyle(in InkStyleProperties? inkStyleProperties);

    /// <summary>
    /// The layer is later passed to PushLayer; the same layer must not be pushed twice at once.
    /// </summary>
    IDeviceLayer CreateLayer(SizeFloat? size = null);

    ILinearGradientBrush CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection);

    IDeviceMesh CreateMesh();

    IRadialGradientBrush CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection);

    IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = null);

    IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = null);

    ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = null);

    ISpriteBatch CreateSpriteBatch();

    IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null, float? flatteningTolerance = null);

    ISvgDocument CreateSvgDocument(Stream inputXmlStream, SizeFloat viewportSize);

    ISvgGlyphStyle CreateSvgGlyphStyle();

    /// <summary>
    /// A null source rectangle uses the whole bitmap; opacity runs from 0 (invisible) to 1
    /// (opaque).
    /// </summary>
    void DrawBitmap(IDeviceBitmap bitmap, in RectFloat? dstRect = null, float opacity = 1f, InterpolationMode interpolationMode = InterpolationMode.Linear, in RectFloat? srcRect = null, in Matrix4x4Float? perspectiveTransform = null);

    void DrawColorBitmapGlyphRun(GlyphImageFormats glyphImageFormats, Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural, ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default);

    void DrawEllipse(Ellipse ellipse, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null);

    void DrawGdiMetafile(IGdiMetafile gdiMetafile, Point2Float? targetOffset = null);

    void DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = null);

    void DrawGeometry(IGeometry geometry, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null);

    void DrawGeometryRealization(IGeometryRealization geometryRealization, IDeviceBrush brush);

    void DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode = TextMeasuringMode.Natural);

    void DrawGradientMesh(IGradientMesh gradientMesh);

    /// <summary>
    /// The composite mode decides how the image combines with existing target pixels; SourceOver
    /// blends it over them.
    /// </summary>
    void DrawImage(IDeviceImage image, Point2Float? targetOffset = null, in RectFloat? imageRect = null, InterpolationMode interpolationMode = InterpolationMode.Linear, CompositeMode compositeMode = CompositeMode.SourceOver);

    void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle);

    void DrawLine(Point2Float point0, Point2Float point1, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null);

    void DrawRectangle(RectFloat rect, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null);

    void DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle? strokeStyle = null);

    /// <summary>
    /// Draws a contiguous range: startIndex 10 with spriteCount 5 draws sprites 10 through 14 of
    /// the batch.
    /// </summary>
    void DrawSpriteBatch(ISpriteBatch spriteBatch, int startIndex, int spriteCount, IDeviceBitmap bitmap, InterpolationMode interpolationMode, SpriteOptions spriteOptions);

    void DrawSvgDocument(ISvgDocument svgDocument);

    void DrawSvgGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, IDeviceBrush? defaultFillBrush = null, ISvgGlyphStyle? svgGlyphStyle = null, int colorPaletteIndex = 0, TextMeasuringMode measuringMode = TextMeasuringMode.Natural);

    void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IDeviceBrush defaultFillBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont, TextMeasuringMode measuringMode = TextMeasuringMode.Natural);

    void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IDeviceBrush defaultFillBrush, ISvgGlyphStyle svgGlyphStyle, int colorPaletteIndex = 0, DrawTextOptions options = DrawTextOptions.EnableColorFont, TextMeasuringMode measuringMode = TextMeasuringMode.Natural);

    void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IDeviceBrush defaultFillBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont);

    void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IDeviceBrush defaultFillBrush, ISvgGlyphStyle svgGlyphStyle, int colorPaletteIndex = 0, DrawTextOptions options = DrawTextOptions.EnableColorFont);

    /// <summary>
    /// Ends the batch begun by BeginDraw and submits pending work; failures of earlier batched
    /// calls surface here rather than at the call that caused them.
    /// </summary>
    void EndDraw();

    void FillEllipse(Ellipse ellipse, IDeviceBrush brush);

    /// <summary>
    /// An optional second brush whose alpha scales the fill's opacity per point.
    /// </summary>
    void FillGeometry(IGeometry geometry, IDeviceBrush brush, IDeviceBrush? opacityBrush = null);

    void FillMesh(IDeviceMesh mesh, IDeviceBrush brush);

    void FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? dstRect = null, in RectFloat? srcRect = null);

    void FillRectangle(RectFloat rect, IDeviceBrush brush);

    void FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush);

    /// <summary>
    /// Submits pending drawing without ending the BeginDraw/EndDraw span.
    /// </summary>
    void Flush();

    IDeviceImage GetColorBitmapGlyphImage(GlyphImageFormats glyphImageFormat, Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, Vector2Float dpi, out Matrix3x2Float glyphTransform);

    /// <summary>
    /// Lists the output areas the effect needs to redraw since its last render.
    /// </summary>
    IReadOnlyList<RectFloat> GetEffectInvalidRectangles(IDeviceEffect effect);

    /// <summary>
    /// Works back from the output rectangle to the input rectangle each input of the effect must
    /// supply.
    /// </summary>
    IReadOnlyList<RectFloat> GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions);

    RectFloat GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode = TextMeasuringMode.Natural);

    RectFloat GetGradientMeshWorldBounds(IGradientMesh gradientMesh);

    /// <summary>
    /// Local bounds ignore Transform, while world bounds below include it, so a 10-unit image under
    /// a 2x scale has local width 10 and world width 20.
    /// </summary>
    RectFloat GetImageLocalBounds(IDeviceImage image);

    RectFloat GetImageWorldBounds(IDeviceImage image);

    ICommandList GetSvgGlyphImage(Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, IDeviceBrush? defaultFillBrush, ISvgGlyphStyle? svgGlyphStyle, int colorPaletteIndex, out Matrix3x2Float glyphTransform);

    IDeviceImage GetTarget();

    ITextRenderingParameters GetTextRenderingParameters();

    /// <summary>
    /// Marks part of one effect input, by its index, as changed so the next render updates the
    /// matching output.
    /// </summary>
    void InvalidateEffectInputRectangle(IDeviceEffect effect, int input, RectFloat inputRect);

    bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision);

    bool IsDxgiFormatSupported(DxgiFormat format);

    /// <summary>
    /// Checks whether this context can be created with or run under the given properties, such as
    /// pixel format or precision.
    /// </summary>
    bool IsSupported(in DeviceContextProperties deviceContextProperties);

    /// <summary>
    /// Pops the most recent axis-aligned clip; pushes and pops of clips and layers must nest and be
    /// balanced before EndDraw.
    /// </summary>
    void PopAxisAlignedClip();

    void PopLayer();

    /// <summary>
    /// Clips later drawing to the rectangle, mapped through the current Transform, until the
    /// matching PopAxisAlignedClip.
    /// </summary>
    void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode);

    /// <summary>
    /// Layers allow geometric masks and opacity; a null layer lets the context supply one itself.
    /// </summary>
    void PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer = null);

    void RestoreDrawingState(IDrawingStateBlock drawingStateBlock);

    /// <summary>
    /// Copies Transform, antialias modes, text parameters and tags into the block, which
    /// RestoreDrawingState later puts back in one step.
    /// </summary>
    void SaveDrawingState(IDrawingStateBlock drawingStateBlock);

    /// <summary>
    /// Chooses where drawing goes; the target should not be changed between BeginDraw and EndDraw.
    /// </summary>
    void SetTarget(IDeviceImage target);

    void SetTextRenderingParameters(ITextRenderingParameters parameters);
}
