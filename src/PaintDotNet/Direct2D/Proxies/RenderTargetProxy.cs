#nullable enable
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public partial class RenderTargetProxy
        : ObjectRefProxy<IRenderTarget>,
            IRenderTarget,
            IDrawingContext,
            IDirect2DResource,
            IDirect2DObject,
            IObjectRef,
            IDisposable,
            IIsDisposed,
            IDeviceResourceFactory,
            IResourceCache
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RenderTargetProxy(IRenderTarget objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public VectorFloat Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.Dpi;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.innerRefT.Dpi = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw() => this.innerRefT.BeginDraw();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EndDraw(out Tag tag1, out Tag tag2) => this.innerRefT.EndDraw(out tag1, out tag2);

        public PaintDotNet.Direct2D.AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.innerRefT.AntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.innerRefT.AntialiasMode = value;
        }

        VectorFloat IDrawingContext.Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDrawingContext)this.innerRefT).Dpi;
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

        public ITextRenderingParams? TextRenderingParams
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
        public void Clear(global::PaintDotNet.Imaging.ColorRgba128Float? clearColor)
            => innerRefT.Clear(clearColor);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap? bitmap, RectFloat? dstRect, float opacity, BitmapInterpolationMode interpolationMode, RectFloat? srcRect)
            => innerRefT.DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush? brush, float strokeWidth, IStrokeStyle? strokeStyle)
            => innerRefT.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry? geometry, IBrush? brush, float strokeWidth, IStrokeStyle? strokeStyle)
            => innerRefT.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush? brush, float strokeWidth, IStrokeStyle? strokeStyle)
            => innerRefT.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush? brush, float strokeWidth, IStrokeStyle? strokeStyle)
            => innerRefT.DrawRectangle(rect, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush? brush, float strokeWidth, IStrokeStyle? strokeStyle)
            => innerRefT.DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string? text, PaintDotNet.DirectWrite.ITextFormat? textFormat, RectFloat layoutRect, IBrush? defaultForegroundBrush, DrawTextOptions options, PaintDotNet.DirectWrite.TextMeasuringMode measuringMode)
            => this.innerRefT.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, PaintDotNet.DirectWrite.ITextLayout? textLayout, IBrush? defaultForegroundBrush, DrawTextOptions options)
            => innerRefT.DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush? brush)
            => this.innerRefT.FillEllipse(ellipse, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry? geometry, IBrush? brush, IBrush? opacityBrush)
            => innerRefT.FillGeometry(geometry, brush, opacityBrush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh? mesh, IBrush? brush)
            => this.innerRefT.FillMesh(mesh, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap? opacityMask, IBrush? brush, OpacityMaskContent content, RectFloat? dstRect, RectFloat? srcRect)
            => innerRefT.FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush? brush)
            => this.innerRefT.FillRectangle(rect, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush? brush)
            => this.innerRefT.FillRoundedRectangle(roundedRect, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush(out Tag tag1, out Tag tag2)
            => this.innerRefT.Flush(out tag1, out tag2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInterpolationModeSupported(BitmapInterpolationMode mode)
            => this.innerRefT.IsInterpolationModeSupported(mode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
            => this.innerRefT.PopAxisAlignedClip();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
            => this.innerRefT.PopLayer();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
            => this.innerRefT.PushAxisAlignedClip(clipRect, antialiasMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer? layer, LayerParameters layerParameters)
            => this.innerRefT.PushLayer(layer, layerParameters);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock? drawingStateBlock)
            => this.innerRefT.RestoreDrawingState(drawingStateBlock);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock? drawingStateBlock)
            => this.innerRefT.SaveDrawingState(drawingStateBlock);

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
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap? bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
            => innerRefT.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize, SizeInt32? desiredPixelSize, Direct2DPixelFormat? desiredPixelFormat, CompatibleRenderTargetOptions options)
            => innerRefT.CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmap(SizeInt32 size, nint srcData, int stride, BitmapProperties bitmapProperties)
            => innerRefT.CreateDeviceBitmap(size, srcData, stride, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmapFromBitmap(IBitmapSource? bitmapSource, BitmapProperties? bitmapProperties)
            => innerRefT.CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat>? gradientStops, int startIndex, int length, Gamma? colorInterpolationGamma, ExtendMode? extendMode)
            => innerRefT.CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(System.Nullable<global::PaintDotNet.Rendering.SizeFloat> size)
            => innerRefT.CreateLayer(size);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection? gradientStopCollection)
            => innerRefT.CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
            => this.innerRefT.CreateMesh();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection? gradientStopCollection)
            => innerRefT.CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap? bitmap, BitmapProperties? bitmapProperties)
            => innerRefT.CreateSharedBitmap(bitmap, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock? bitmapLock, BitmapProperties? bitmapProperties)
            => innerRefT.CreateSharedBitmap(bitmapLock, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(global::PaintDotNet.Imaging.ColorRgba128Float color, BrushProperties? brushProperties)
            => innerRefT.CreateSolidColorBrush(color, brushProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
            => this.innerRefT.IsSupported(renderTargetProperties);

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
        public IObjectRef GetCachedOrCreateResource(IResourceSource? resourceSource, Type? interfaceType)
            => this.innerRefT.GetCachedOrCreateResource(resourceSource, interfaceType);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(IResourceSource? resourceSource, Type? interfaceType)
            => this.innerRefT.TryGetCachedResource(resourceSource, interfaceType);

    }

}
