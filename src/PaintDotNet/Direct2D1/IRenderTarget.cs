/*
 * Defines the contract for a drawing surface. Properties cover DPI, size, pixel format,
 * antialiasing and the current transform. Methods draw and fill shapes, bitmaps and text, manage a
 * stack of clips and layers, and create bitmaps, brushes, layers and meshes for use with this
 * target. Drawing calls belong between BeginDraw and EndDraw, and EndDraw and Flush each return a
 * pair of Tag values. The attribute points to the device-context interface that extends this one.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("2cd90694-12e2-11dc-9fed-001143a055f9")]
    [PreferDerivedInterface(typeof(IDeviceContext))]
    public interface IRenderTarget
        : IResource
    {
        Vector2Float Dpi { get; set; }

        /// <summary>
        /// The largest width or height in pixels that a bitmap created here may have, so check
        /// requested sizes against it before calling CreateBitmap.
        /// </summary>
        int MaximumBitmapSize { get; }

        DevicePixelFormat PixelFormat { get; }

        SizeInt32 PixelSize { get; }

        /// <summary>
        /// Reports whether this target satisfies the given properties, which lets a caller test
        /// compatibility before sharing resources with it.
        /// </summary>
        bool IsSupported(RenderTargetProperties renderTargetProperties);

        /// <summary>
        /// Size is PixelSize divided by Dpi/96 on each axis, so 1920x1080 pixels at 192 DPI gives
        /// 960x540.
        /// </summary>
        SizeFloat Size { get; }

        /// <summary>
        /// Applies to geometry and shapes; text uses TextAntialiasMode instead.
        /// </summary>
        AntialiasMode AntialiasMode { get; set; }

        TextAntialiasMode TextAntialiasMode { get; set; }

        ITextRenderingParams GetTextRenderingParams();

        void SetTextRenderingParams(ITextRenderingParams value);

        (Tag, Tag) Tags { get; set; }

        /// <summary>
        /// Maps the coordinates of every later drawing call to the target until the transform is
        /// changed.
        /// </summary>
        Matrix3x2Float Transform { get; set; }

        /// <summary>
        /// Must come before any drawing call, and each BeginDraw needs a matching EndDraw before
        /// the next BeginDraw.
        /// </summary>
        void BeginDraw();

        (Tag, Tag) EndDraw();

        /// <summary>
        /// Copies the transform, antialias modes, tags and text settings into the block;
        /// RestoreDrawingState writes them back, so the pair can bracket code that changes them.
        /// </summary>
        void SaveDrawingState(IDrawingStateBlock drawingStateBlock);

        void RestoreDrawingState(IDrawingStateBlock drawingStateBlock);

        void Clear();

        void Fill(ColorRgba128Float clearColor);

        /// <summary>
        /// opacity scales the bitmap's alpha: 1 leaves it unchanged and 0.5 halves it.
        /// </summary>
        void DrawBitmap(
            IDeviceBitmap bitmap,
            RectFloat? dstRect = null,
            float opacity = 1.0f,
            InterpolationMode interpolationMode = InterpolationMode.Linear,
            RectFloat? srcRect = null);

        void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle? strokeStyle = null);

        /// <summary>
        /// With a normal stroke style, strokeWidth is scaled by Transform, so a width of 2 under a
        /// 3x scale draws 6 wide.
        /// </summary>
        void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle? strokeStyle = null);

        void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle? strokeStyle = null);

        void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle? strokeStyle = null);

        void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth = 1.0f, IStrokeStyle? strokeStyle = null);

        /// <summary>
        /// Lays out and draws the string inside layoutRect in one call; for text drawn again and
        /// again, passing a prebuilt layout to DrawTextLayout avoids repeating the layout.
        /// </summary>
        void DrawText(
            string text,
            ITextFormat textFormat,
            RectFloat layoutRect,
            IBrush defaultForegroundBrush,
            DrawTextOptions options,
            TextMeasuringMode measuringMode);

        /// <summary>
        /// origin is the top-left corner of the layout box.
        /// </summary>
        void DrawTextLayout(
            Point2Float origin,
            ITextLayout textLayout,
            IBrush defaultForegroundBrush,
            DrawTextOptions options = DrawTextOptions.EnableColorFont);

        void FillEllipse(EllipseFloat ellipse, IBrush brush);

        void FillGeometry(IGeometry geometry, IBrush brush, IBrush? opacityBrush = null);

        /// <summary>
        /// Fills the triangles written into the mesh through its tessellation sink; Direct2D
        /// supports this only when AntialiasMode is aliased.
        /// </summary>
        void FillMesh(IMesh mesh, IBrush brush);

        /// <summary>
        /// Paints brush through the alpha of opacityMask, and content states what the mask holds.
        /// </summary>
        void FillOpacityMask(
            IDeviceBitmap opacityMask,
            IBrush brush,
            OpacityMaskContent content,
            RectFloat? dstRect = null,
            RectFloat? srcRect = null);

        void FillRectangle(RectFloat rect, IBrush brush);

        void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush);

        (Tag, Tag) Flush();

        /// <summary>
        /// Clips and layers share one stack, so pops must mirror pushes in reverse order; a clip
        /// pushed inside a layer must be popped before PopLayer.
        /// </summary>
        void PopAxisAlignedClip();

        void PopLayer();

        /// <summary>
        /// antialiasMode controls whether the clip edges blend pixels that are only partly covered.
        /// </summary>
        void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode);

        void PushLayer(ILayer layer, LayerParameters layerParameters);

        /// <summary>
        /// Makes an offscreen bitmap target that shares this target's device, so its bitmap can be
        /// drawn here without a copy.
        /// </summary>
        IBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            DevicePixelFormat? desiredPixelFormat = null,
            CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None);

        /// <summary>
        /// stride is the byte distance between rows of pSrcData, so a 32-bit source 100 pixels wide
        /// needs a stride of at least 400.
        /// </summary>
        unsafe IDeviceBitmap CreateBitmap(
            SizeInt32 size,
            [Optional] void* pSrcData,
            int stride,
            BitmapProperties bitmapProperties);

        /// <summary>
        /// Copies pixels from bitmapSource into a new device bitmap.
        /// </summary>
        IDeviceBitmap CreateBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties? bitmapProperties = null);

        IBitmapBrush CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties = null,
            BrushProperties? brushProperties = null);

        /// <summary>
        /// Reads length stops from gradientStops starting at startIndex, so with 5 stops and
        /// startIndex 2, length may be at most 3.
        /// </summary>
        IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma colorInterpolationGamma = Gamma.StandardRgb,
            ExtendMode extendMode = ExtendMode.Clamp);

        ILayer CreateLayer(SizeFloat? size = null);

        ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            [Optional] BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection);

        /// <summary>
        /// All three overloads share their data with the given source (locked bitmap memory,
        /// another device bitmap or a DXGI surface) and do not allocate new pixels.
        /// </summary>
        IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties = null);

        IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties = null);

        IDeviceBitmap CreateSharedBitmap(Dxgi.IDxgiSurface surface, BitmapProperties? bitmapProperties = null);

        ISolidColorBrush CreateSolidColorBrush(
            ColorRgba128Float color,
            BrushProperties? brushProperties = null);

        /// <summary>
        /// Returns an empty mesh; fill it through IMesh.Open before passing it to FillMesh.
        /// </summary>
        IMesh CreateMesh();

        IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            [Optional] BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection);
    }
}
