using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
[GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
public class DrawingContext1Proxy
    : ObjectRefProxy<IDrawingContext1>, IDrawingContext1
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DrawingContext1Proxy(IDrawingContext1 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    public PrimitiveBlend PrimitiveBlend
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.PrimitiveBlend;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.innerRefT.PrimitiveBlend = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect, RectFloat? srcRect)
    {
        this.innerRefT.FillOpacityMask(opacityMask, brush, dstRect, srcRect);
    }

    public AntialiasMode AntialiasMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.AntialiasMode;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.innerRefT.AntialiasMode = value;
    }

    public VectorFloat Dpi
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.Dpi;
    }

    public SizeInt32 PixelSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.PixelSize;
    }

    public SizeFloat Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.Size;
    }

    public TupleStruct<Tag, Tag> Tags
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.Tags;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.innerRefT.Tags = value;
    }

    public TextAntialiasMode TextAntialiasMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.TextAntialiasMode;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.innerRefT.TextAntialiasMode = value;
    }

    public ITextRenderingParams TextRenderingParams
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.TextRenderingParams;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.innerRefT.TextRenderingParams = value;
    }

    public Matrix3x2Float Transform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.Transform;
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.innerRefT.Transform = value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(ColorRgba128Float? clearColor)
    {
        ((IDrawingContext)this.innerRefT).Clear(clearColor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawBitmap(
        IDeviceBitmap bitmap,
        RectFloat? dstRect,
        float opacity,
        BitmapInterpolationMode interpolationMode,
        RectFloat? srcRect)
    {
        ((IDrawingContext)this.innerRefT).DrawBitmap(
            bitmap,
            dstRect,
            opacity,
            interpolationMode,
            srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawEllipse(
        EllipseFloat ellipse,
        IBrush brush,
        float strokeWidth,
        IStrokeStyle strokeStyle)
    {
        ((IDrawingContext)this.innerRefT).DrawEllipse(
            ellipse,
            brush,
            strokeWidth,
            strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawGeometry(
        IGeometry geometry,
        IBrush brush,
        float strokeWidth,
        IStrokeStyle strokeStyle)
    {
        ((IDrawingContext)this.innerRefT).DrawGeometry(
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
        float strokeWidth,
        IStrokeStyle strokeStyle)
    {
        ((IDrawingContext)this.innerRefT).DrawLine(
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
        float strokeWidth,
        IStrokeStyle strokeStyle)
    {
        ((IDrawingContext)this.innerRefT).DrawRectangle(
            rect,
            brush,
            strokeWidth,
            strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawRoundedRectangle(
        RoundedRectFloat roundedRect,
        IBrush brush,
        float strokeWidth,
        IStrokeStyle strokeStyle)
    {
        ((IDrawingContext)this.innerRefT).DrawRoundedRectangle(
            roundedRect,
            brush,
            strokeWidth,
            strokeStyle);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawText(
        string text,
        ITextFormat textFormat,
        RectFloat layoutRect,
        IBrush defaultForegroundBrush,
        DrawTextOptions options,
        TextMeasuringMode measuringMode)
    {
        this.innerRefT.DrawText(
            text,
            textFormat,
            layoutRect,
            defaultForegroundBrush,
            options,
            measuringMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DrawTextLayout(
        Point2Float origin,
        ITextLayout textLayout,
        IBrush defaultForegroundBrush,
        DrawTextOptions options)
    {
        ((IDrawingContext)this.innerRefT).DrawTextLayout(
            origin,
            textLayout,
            defaultForegroundBrush,
            options);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillEllipse(EllipseFloat ellipse, IBrush brush)
    {
        this.innerRefT.FillEllipse(ellipse, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush)
    {
        ((IDrawingContext)this.innerRefT).FillGeometry(geometry, brush, opacityBrush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillMesh(IMesh mesh, IBrush brush)
    {
        this.innerRefT.FillMesh(mesh, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillOpacityMask(
        IDeviceBitmap opacityMask,
        IBrush brush,
        OpacityMaskContent content,
        RectFloat? dstRect,
        RectFloat? srcRect)
    {
        ((IDrawingContext)this.innerRefT).FillOpacityMask(
            opacityMask,
            brush,
            content,
            dstRect,
            srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillRectangle(RectFloat rect, IBrush brush)
    {
        this.innerRefT.FillRectangle(rect, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
    {
        this.innerRefT.FillRoundedRectangle(roundedRect, brush);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Flush(out Tag tag1, out Tag tag2)
    {
        this.innerRefT.Flush(out tag1, out tag2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsInterpolationModeSupported(BitmapInterpolationMode mode)
    {
        return this.innerRefT.IsInterpolationModeSupported(mode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PopAxisAlignedClip()
    {
        this.innerRefT.PopAxisAlignedClip();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PopLayer()
    {
        this.innerRefT.PopLayer();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
    {
        ((IDrawingContext)this.innerRefT).PushAxisAlignedClip(clipRect, antialiasMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void PushLayer(ILayer layer, LayerParameters layerParameters)
    {
        ((IDrawingContext)this.innerRefT).PushLayer(layer, layerParameters);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
    {
        this.innerRefT.RestoreDrawingState(drawingStateBlock);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
    {
        this.innerRefT.SaveDrawingState(drawingStateBlock);
    }

    public int MaximumBitmapSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.MaximumBitmapSize;
    }

    public Direct2DPixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.PixelFormat;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapBrush CreateBitmapBrush(
        IDeviceBitmap bitmap,
        BitmapBrushProperties? bitmapBrushProperties,
        BrushProperties? brushProperties)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateBitmapBrush(
            bitmap,
            bitmapBrushProperties,
            brushProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(
        SizeFloat? desiredSize,
        SizeInt32? desiredPixelSize,
        Direct2DPixelFormat? desiredPixelFormat,
        CompatibleRenderTargetOptions options)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateCompatibleRenderTarget(
            desiredSize,
            desiredPixelSize,
            desiredPixelFormat,
            options);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateDeviceBitmap(
        SizeInt32 size,
        nint srcData,
        int stride,
        BitmapProperties bitmapProperties)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateDeviceBitmap(
            size,
            srcData,
            stride,
            bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateDeviceBitmapFromBitmap(
        IBitmapSource bitmapSource,
        BitmapProperties? bitmapProperties)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateDeviceBitmapFromBitmap(
            bitmapSource,
            bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGradientStopCollection CreateGradientStopCollection(
        IReadOnlyList<GradientStopFloat> gradientStops,
        int startIndex,
        int length,
        Gamma? colorInterpolationGamma,
        ExtendMode? extendMode)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateGradientStopCollection(
            gradientStops,
            startIndex,
            length,
            colorInterpolationGamma,
            extendMode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILayer CreateLayer(SizeFloat? size)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateLayer(size);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILinearGradientBrush CreateLinearGradientBrush(
        LinearGradientBrushProperties linearGradientBrushProperties,
        BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateLinearGradientBrush(
            linearGradientBrushProperties,
            brushProperties,
            gradientStopCollection);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMesh CreateMesh()
    {
        return this.innerRefT.CreateMesh();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IRadialGradientBrush CreateRadialGradientBrush(
        RadialGradientBrushProperties radialGradientBrushProperties,
        BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateRadialGradientBrush(
            radialGradientBrushProperties,
            brushProperties,
            gradientStopCollection);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateSharedBitmap(
        IDeviceBitmap bitmap,
        BitmapProperties? bitmapProperties)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateSharedBitmap(
            bitmap,
            bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap CreateSharedBitmap(
        IBitmapLock bitmapLock,
        BitmapProperties? bitmapProperties)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateSharedBitmap(
            bitmapLock,
            bitmapProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISolidColorBrush CreateSolidColorBrush(
        ColorRgba128Float color,
        BrushProperties? brushProperties)
    {
        return ((IDeviceResourceFactory)this.innerRefT).CreateSolidColorBrush(
            color,
            brushProperties);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsSupported(RenderTargetProperties renderTargetProperties)
    {
        return this.innerRefT.IsSupported(renderTargetProperties);
    }

    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.Factory;
    }

    public bool SupportsResourceCaching
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.innerRefT.SupportsResourceCaching;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetCachedOrCreateResource(IResourceSource resourceSource, Type interfaceType)
    {
        return this.innerRefT.GetCachedOrCreateResource(resourceSource, interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef TryGetCachedResource(IResourceSource resourceSource, Type interfaceType)
    {
        return this.innerRefT.TryGetCachedResource(resourceSource, interfaceType);
    }
}

[GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
internal sealed class DrawingContext2ProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new DrawingContext2Proxy((IDrawingContext2)objectRef, proxyOptions);
    }
}
}
