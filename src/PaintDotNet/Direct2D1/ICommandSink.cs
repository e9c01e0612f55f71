/*
 * Receives Direct2D drawing commands one call at a time, as the native command sink that a command
 * list streams into, and managed code may implement it. Drawing calls arrive between BeginDraw and
 * EndDraw, state setters change how later calls render, and pushes and pops pair up in last-in,
 * first-out order.
 */
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

[CustomImplementationAllowed]
[NativeInterface<ID2D1CommandSink5>]
public unsafe interface ICommandSink
    : PaintDotNet.ComponentModel.IObjectRef
{
    void BeginDraw();
#nullable enable
    void BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset, in RectFloat? imageRectangle, InterpolationMode interpolationMode);
    /// <summary>
    /// A null color clears to transparent black, as Direct2D's Clear does.
    /// </summary>
    void Clear(in ColorRgba128Float? color);
    /// <summary>
    /// A null destination draws at the bitmap's own size from the origin; a null source uses the
    /// whole bitmap.
    /// </summary>
    void DrawBitmap(IDeviceBitmap bitmap, in RectFloat? destinationRectangle, float opacity, InterpolationMode interpolationMode, in RectFloat? sourceRectangle, in Matrix4x4Float? perspectiveTransform);
    void DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle);
    void DrawGdiMetafile(IGdiMetafile gdiMetafile, Point2Float? targetOffset);
    void DrawGeometry(IGeometry geometry, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle);
    void DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, [Optional] in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode);
    void DrawGradientMesh(IGradientMesh gradientMesh);
    /// <summary>
    /// A null offset means the origin, and a null image rectangle means the image's full bounds.
    /// </summary>
    void DrawImage(IDeviceImage image, Point2Float? targetOffset, in RectFloat? imageRectangle, InterpolationMode interpolationMode, CompositeMode compositeMode);
    void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle);
    void DrawLine(Point2Float point0, Point2Float point1, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle);
    void DrawRectangle(RectFloat rect, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle);
    /// <summary>
    /// Draws spriteCount sprites from startIndex: startIndex 2 with spriteCount 3 covers sprites 2,
    /// 3 and 4.
    /// </summary>
    void DrawSpriteBatch(ISpriteBatch spriteBatch, int startIndex, int spriteCount, IDeviceBitmap bitmap, InterpolationMode interpolationMode, SpriteOptions spriteOptions);
    void EndDraw();
    void FillGeometry(IGeometry geometry, IDeviceBrush brush, IDeviceBrush opacityBrush);
    void FillMesh(IDeviceMesh mesh, IDeviceBrush brush);
    void FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? destinationRectangle, in RectFloat? sourceRectangle);
    void FillRectangle(RectFloat rect, IDeviceBrush brush);
    /// <summary>
    /// Each pop undoes the most recent matching push, so clips and layers nest as a stack.
    /// </summary>
    void PopAxisAlignedClip();
    void PopLayer();
    void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode);
    void PushLayer(in LayerParameters layerParameters, IDeviceLayer layer);
    void SetAntialiasMode(AntialiasMode antialiasMode);
    void SetPrimitiveBlend(PrimitiveBlend primitiveBlend);
    /// <summary>
    /// Tags mark the drawing calls that follow, so an error reported at EndDraw can be traced to
    /// them.
    /// </summary>
    void SetTags(ulong tag1, ulong tag2);
    void SetTextAntialiasMode(TextAntialiasMode textAntialiasMode);
    void SetTextRenderingParameters(ITextRenderingParameters textRenderingParameters);
    void SetTransform(in Matrix3x2Float transform);
    /// <summary>
    /// Unit mode decides whether later coordinates are read as DIPs or pixels.
    /// </summary>
    void SetUnitMode(UnitMode unitMode);
#nullable disable
}
