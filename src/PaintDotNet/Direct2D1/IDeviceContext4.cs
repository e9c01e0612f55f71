/*
 * Describes a Direct2D device context by deriving from IDeviceContext3 and declaring the same
 * members again with the same signatures. In C#, those redeclarations hide the inherited ones, so
 * a call through an IDeviceContext4 reference binds to the members listed here. The set covers
 * drawing, target and state control, capability queries and effect creation.
 */
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

// Members as forwarded by DeviceContext4Proxy.cs.
public interface IDeviceContext4
    : IDeviceContext1, IDeviceContext, IRenderTarget, IFactoryProperty, IDeviceContext3
{
    PrimitiveBlend PrimitiveBlend { get; set; }

    internal IImageSourceFromBitmapSource CreateImageSourceFromBitmapSource(IBitmapSource bitmapSource, ImageSourceLoadingOptions options, AlphaMode alphaMode);

    internal ITransformedImageSource CreateTransformedImageSource(IImageSource source, TransformedImageSourceProperties properties);

    void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush);

    IDevice Device { get; }

    RenderingControls RenderingControls { get; set; }

    UnitMode UnitMode { get; set; }

    ICommandList CreateCommandList();

    RectFloat GetImageLocalBounds(IDeviceImage image);

    RectFloat GetImageWorldBounds(IDeviceImage image);

    IDeviceImage GetTarget();

    /// <summary>
    /// input is the effect's input index; invalidating a rectangle makes Direct2D re-render the
    /// parts of the effect output that depend on it.
    /// </summary>
    void InvalidateEffectInputRectangle(IEffect effect, int input, RectFloat inputRect);

    bool IsBufferPrecisionSupported(BufferPrecision bufferPrecision);

    bool IsDxgiFormatSupported(DxgiFormat format);

    void SetTarget(IDeviceImage target);

    AntialiasMode AntialiasMode { get; set; }

    Vector2Float Dpi { get; set; }

    /// <summary>
    /// The largest width or height, in pixels, that a bitmap may have on this device.
    /// </summary>
    int MaximumBitmapSize { get; }

    DevicePixelFormat PixelFormat { get; }

    /// <summary>
    /// PixelSize counts physical pixels, while Size below is in DIPs; at 192 DPI a 200 by 100 pixel
    /// target is 100 by 50 DIPs.
    /// </summary>
    SizeInt32 PixelSize { get; }

    SizeFloat Size { get; }

    (Tag, Tag) Tags { get; set; }

    TextAntialiasMode TextAntialiasMode { get; set; }

    Matrix3x2Float Transform { get; set; }

    void BeginDraw();

    void Clear();

    IMesh CreateMesh();

    void DrawText(string text, PaintDotNet.DirectWrite.ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, PaintDotNet.DirectWrite.TextMeasuringMode measuringMode);

    (Tag, Tag) EndDraw();

    void Fill(ColorRgba128Float clearColor);

    void FillEllipse(EllipseFloat ellipse, IBrush brush);

    void FillMesh(IMesh mesh, IBrush brush);

    void FillRectangle(RectFloat rect, IBrush brush);

    void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush);

    (Tag, Tag) Flush();

    ITextRenderingParams GetTextRenderingParams();

    bool IsSupported(RenderTargetProperties renderTargetProperties);

    /// <summary>
    /// Clips and layers each pop in reverse order of their pushes.
    /// </summary>
    void PopAxisAlignedClip();

    void PopLayer();

    void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode);

    void RestoreDrawingState(IDrawingStateBlock drawingStateBlock);

    void SaveDrawingState(IDrawingStateBlock drawingStateBlock);

    void SetTextRenderingParams(ITextRenderingParams value);

    PaintDotNet.Interop.InteropErrorInfo TryCreateEffect(EffectID effectID, out IEffect effect);

    IDirect2DFactory1 Factory { get; }
}
