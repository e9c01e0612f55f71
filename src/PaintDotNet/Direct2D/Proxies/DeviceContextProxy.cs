using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.DirectWrite;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

using ObjectRefProxyOptions = PaintDotNet.ComponentModel.ObjectRefProxyOptions;
using ObjectRefProxyFactory = PaintDotNet.ComponentModel.ObjectRefProxyFactory;
using IObjectRef = PaintDotNet.ComponentModel.IObjectRef;
using ObjectRefProxy = PaintDotNet.ComponentModel.ObjectRefProxy;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Provides a typed object reference proxy.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DeviceContextProxy
        : ObjectRefProxy<IDeviceContext>
        , IDeviceContext
    {
    
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceContextProxy"/> class.
        /// </summary>
        /// <param name="objectRef">The wrapped object reference.</param>
        /// <param name="proxyOptions">The proxy options.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceContextProxy(
            IDeviceContext objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }
    
        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Device;
        }

        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.PrimitiveBlend;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.PrimitiveBlend = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, RectFloat? dstRect, RectFloat? srcRect) =>
            ((IDrawingContext1)innerRefT).FillOpacityMask(opacityMask, brush, dstRect, srcRect);

        public VectorFloat Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Dpi;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Dpi = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw() =>
            innerRefT.BeginDraw();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EndDraw(out Tag tag1, out Tag tag2) =>
            innerRefT.EndDraw(out tag1, out tag2);

        public AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.AntialiasMode;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.AntialiasMode = value;
        }

        VectorFloat IDrawingContext.Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDrawingContext)innerRefT).Dpi;
        }

        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.PixelSize;
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Size;
        }

        public TupleStruct<Tag, Tag> Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Tags;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Tags = value;
        }

        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.TextAntialiasMode;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.TextAntialiasMode = value;
        }

        public ITextRenderingParams TextRenderingParams
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.TextRenderingParams;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.TextRenderingParams = value;
        }

        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Transform;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Transform = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear(ColorRgba128Float? clearColor) =>
            ((IDrawingContext)innerRefT).Clear(clearColor);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, RectFloat? dstRect, float opacity, BitmapInterpolationMode interpolationMode, RectFloat? srcRect) =>
            ((IDrawingContext)innerRefT).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle) =>
            ((IDrawingContext)innerRefT).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle) =>
            ((IDrawingContext)innerRefT).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle) =>
            ((IDrawingContext)innerRefT).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle) =>
            ((IDrawingContext)innerRefT).DrawRectangle(rect, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle) =>
            ((IDrawingContext)innerRefT).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, TextMeasuringMode measuringMode) =>
            innerRefT.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options) =>
            ((IDrawingContext)innerRefT).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush) =>
            innerRefT.FillEllipse(ellipse, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush) =>
            ((IDrawingContext)innerRefT).FillGeometry(geometry, brush, opacityBrush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush) =>
            innerRefT.FillMesh(mesh, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, RectFloat? dstRect, RectFloat? srcRect) =>
            ((IDrawingContext)innerRefT).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush) =>
            innerRefT.FillRectangle(rect, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush) =>
            innerRefT.FillRoundedRectangle(roundedRect, brush);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush(out Tag tag1, out Tag tag2) =>
            innerRefT.Flush(out tag1, out tag2);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInterpolationModeSupported(BitmapInterpolationMode mode) =>
            innerRefT.IsInterpolationModeSupported(mode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip() =>
            innerRefT.PopAxisAlignedClip();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer() =>
            innerRefT.PopLayer();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode) =>
            innerRefT.PushAxisAlignedClip(clipRect, antialiasMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters) =>
            innerRefT.PushLayer(layer, layerParameters);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock) =>
            innerRefT.RestoreDrawingState(drawingStateBlock);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock) =>
            innerRefT.SaveDrawingState(drawingStateBlock);

        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.MaximumBitmapSize;
        }

        public Direct2DPixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.PixelFormat;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties) =>
            ((IDeviceResourceFactory)innerRefT).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize, SizeInt32? desiredPixelSize, Direct2DPixelFormat? desiredPixelFormat, CompatibleRenderTargetOptions options) =>
            ((IDeviceResourceFactory)innerRefT).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmap(SizeInt32 size, IntPtr srcData, int stride, BitmapProperties bitmapProperties) =>
            ((IDeviceResourceFactory)innerRefT).CreateDeviceBitmap(size, srcData, stride, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmapFromBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties) =>
            ((IDeviceResourceFactory)innerRefT).CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> gradientStops, int startIndex, int length, Gamma? colorInterpolationGamma, ExtendMode? extendMode) =>
            ((IDeviceResourceFactory)innerRefT).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size) =>
            ((IDeviceResourceFactory)innerRefT).CreateLayer(size);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection) =>
            ((IDeviceResourceFactory)innerRefT).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh() =>
            innerRefT.CreateMesh();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection) =>
            ((IDeviceResourceFactory)innerRefT).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties) =>
            ((IDeviceResourceFactory)innerRefT).CreateSharedBitmap(bitmap, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties) =>
            ((IDeviceResourceFactory)innerRefT).CreateSharedBitmap(bitmapLock, bitmapProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties) =>
            ((IDeviceResourceFactory)innerRefT).CreateSolidColorBrush(color, brushProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties) =>
            innerRefT.IsSupported(renderTargetProperties);

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }

        public bool SupportsResourceCaching
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.SupportsResourceCaching;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceSource resourceSource, Type interfaceType) =>
            innerRefT.GetCachedOrCreateResource(resourceSource, interfaceType);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef TryGetCachedResource(IResourceSource resourceSource, Type interfaceType) =>
            innerRefT.TryGetCachedResource(resourceSource, interfaceType);

    }

}
