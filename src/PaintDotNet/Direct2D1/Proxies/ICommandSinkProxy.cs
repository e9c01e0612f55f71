/*
 * Wraps an ICommandSink in a proxy that offers the same drawing commands. Each command first runs
 * the proxy's inherited VerifyNotDisposed check, then passes its arguments unchanged to InnerRef,
 * the wrapped sink supplied through the ObjectRefProxy base. The proxy keeps no drawing state of
 * its own. Begin/end pairing, clip and layer stacks, the transform and the render modes all live
 * only in the wrapped sink.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies;
/// <summary>
/// Besides ICommandSink, the class lists IObjectRef, IDisposable and IIsDisposed, so the proxy
/// itself can be passed where those are expected. None of their members are declared here.
/// </summary>
internal sealed class ICommandSinkProxy
    : PaintDotNet.ComponentModel.ObjectRefProxy<ICommandSink>,
      ICommandSink,
      PaintDotNet.ComponentModel.IObjectRef,
      System.IDisposable,
      IIsDisposed
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICommandSinkProxy(ICommandSink objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after the base constructor, and it checks the wrapped sink rather than the
        // proxy. A sink that is already disposed is therefore caught when it is wrapped, not on
        // the first forwarded command.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void BeginDraw()
    {
        // This checks the proxy's own disposed state through the inherited VerifyNotDisposed. The
        // constructor, by contrast, checks the wrapped sink.
        VerifyNotDisposed();
        // No call order is enforced here. Pairing BeginDraw with EndDraw is left to the wrapped
        // sink.
        InnerRef.BeginDraw();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset, in RectFloat? imageRectangle, InterpolationMode interpolationMode)
    {
        VerifyNotDisposed();
        // The nullable offset and rectangle are passed on as given, and null is not replaced with
        // a default here. What a missing value means is decided by the inner sink.
        InnerRef.BlendImage(image, blendMode, targetOffset, in imageRectangle, interpolationMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(in PaintDotNet.Imaging.ColorRgba128Float? color)
    {
        VerifyNotDisposed();
        InnerRef.Clear(in color);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawBitmap(IDeviceBitmap bitmap, in RectFloat? destinationRectangle, float opacity, InterpolationMode interpolationMode, in RectFloat? sourceRectangle, in Matrix4x4Float? perspectiveTransform)
    {
        VerifyNotDisposed();
        // Each in parameter is forwarded with in, so the caller's readonly references go onward
        // instead of copies of the nullable structs being made at this layer.
        InnerRef.DrawBitmap(bitmap, in destinationRectangle, opacity, interpolationMode, in sourceRectangle, in perspectiveTransform);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle)
    {
        VerifyNotDisposed();
        // Each DrawGdiMetafile overload maps to the inner sink's overload with the same
        // parameters. The proxy never turns one form into the other.
        InnerRef.DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGdiMetafile(IGdiMetafile gdiMetafile, Point2Float? targetOffset)
    {
        VerifyNotDisposed();
        InnerRef.DrawGdiMetafile(gdiMetafile, targetOffset);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGeometry(IGeometry geometry, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
    {
        VerifyNotDisposed();
        InnerRef.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGlyphRun(Point2Float baselineOrigin, in PaintDotNet.DirectWrite.GlyphRun glyphRun, in PaintDotNet.DirectWrite.GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, PaintDotNet.DirectWrite.TextMeasuringMode measuringMode)
    {
        VerifyNotDisposed();
        InnerRef.DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGradientMesh(IGradientMesh gradientMesh)
    {
        VerifyNotDisposed();
        InnerRef.DrawGradientMesh(gradientMesh);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawImage(IDeviceImage image, Point2Float? targetOffset, in RectFloat? imageRectangle, InterpolationMode interpolationMode, CompositeMode compositeMode)
    {
        VerifyNotDisposed();
        InnerRef.DrawImage(image, targetOffset, in imageRectangle, interpolationMode, compositeMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawInk(IDeviceInk ink, IDeviceBrush brush, IDeviceInkStyle inkStyle)
    {
        VerifyNotDisposed();
        InnerRef.DrawInk(ink, brush, inkStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawLine(Point2Float point0, Point2Float point1, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
    {
        VerifyNotDisposed();
        InnerRef.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawRectangle(RectFloat rect, IDeviceBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
    {
        VerifyNotDisposed();
        InnerRef.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawSpriteBatch(ISpriteBatch spriteBatch, int startIndex, int spriteCount, IDeviceBitmap bitmap, InterpolationMode interpolationMode, SpriteOptions spriteOptions)
    {
        VerifyNotDisposed();
        // startIndex and spriteCount are not range-checked here. Any check against the batch's
        // size is left to the wrapped sink.
        InnerRef.DrawSpriteBatch(spriteBatch, startIndex, spriteCount, bitmap, interpolationMode, spriteOptions);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EndDraw()
    {
        VerifyNotDisposed();
        InnerRef.EndDraw();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillGeometry(IGeometry geometry, IDeviceBrush brush, IDeviceBrush opacityBrush)
    {
        VerifyNotDisposed();
        InnerRef.FillGeometry(geometry, brush, opacityBrush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillMesh(IDeviceMesh mesh, IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillMesh(mesh, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? destinationRectangle, in RectFloat? sourceRectangle)
    {
        VerifyNotDisposed();
        InnerRef.FillOpacityMask(opacityMask, brush, in destinationRectangle, in sourceRectangle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillRectangle(RectFloat rect, IDeviceBrush brush)
    {
        VerifyNotDisposed();
        InnerRef.FillRectangle(rect, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PopAxisAlignedClip()
    {
        VerifyNotDisposed();
        // The proxy keeps no clip or layer stack, so the caller must still match each Pop with a
        // Push. An unmatched pop reaches the inner sink as is.
        InnerRef.PopAxisAlignedClip();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PopLayer()
    {
        VerifyNotDisposed();
        InnerRef.PopLayer();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
    {
        VerifyNotDisposed();
        InnerRef.PushAxisAlignedClip(clipRect, antialiasMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushLayer(in LayerParameters layerParameters, IDeviceLayer layer)
    {
        VerifyNotDisposed();
        // layerParameters travels by readonly reference, and the layer object is passed as given.
        // Any rule on a null layer belongs to the inner sink.
        InnerRef.PushLayer(in layerParameters, layer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetAntialiasMode(AntialiasMode antialiasMode)
    {
        VerifyNotDisposed();
        InnerRef.SetAntialiasMode(antialiasMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPrimitiveBlend(PrimitiveBlend primitiveBlend)
    {
        VerifyNotDisposed();
        InnerRef.SetPrimitiveBlend(primitiveBlend);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTags(ulong tag1, ulong tag2)
    {
        VerifyNotDisposed();
        // Both tag values are forwarded verbatim, and the proxy gives them no meaning.
        InnerRef.SetTags(tag1, tag2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTextAntialiasMode(TextAntialiasMode textAntialiasMode)
    {
        VerifyNotDisposed();
        InnerRef.SetTextAntialiasMode(textAntialiasMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTextRenderingParameters(PaintDotNet.DirectWrite.ITextRenderingParameters textRenderingParameters)
    {
        VerifyNotDisposed();
        InnerRef.SetTextRenderingParameters(textRenderingParameters);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetTransform(in Matrix3x2Float transform)
    {
        VerifyNotDisposed();
        // The proxy holds no copy of the transform, so every SetTransform call reaches the inner
        // sink, even when it repeats the current value.
        InnerRef.SetTransform(in transform);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetUnitMode(UnitMode unitMode)
    {
        VerifyNotDisposed();
        InnerRef.SetUnitMode(unitMode);
    }
}
