using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Provides a strongly-typed proxy for <see cref="IDeviceContext2"/> objects.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DeviceContext2Proxy
        : ObjectRefProxy<IDeviceContext2>,
          IDeviceContext2
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceContext2Proxy(IDeviceContext2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <inheritdoc cref="IDeviceContext.Device"/>
        public IDevice Device
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Device;
        }

        /// <inheritdoc cref="IDeviceContext1.DrawGeometryRealization(IGeometryRealization, IBrush)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometryRealization(IGeometryRealization geometryRealization, IBrush brush)
        {
            innerRefT.DrawGeometryRealization(geometryRealization, brush);
        }

        /// <inheritdoc cref="IDeviceResourceFactory2.CreateFilledGeometryRealization(IGeometry, Nullable{Single})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, Nullable<float> flatteningTolerance)
        {
            return ((IDeviceResourceFactory2)innerRefT).CreateFilledGeometryRealization(geometry, flatteningTolerance);
        }

        /// <inheritdoc cref="IDeviceResourceFactory2.CreateStrokedGeometryRealization(IGeometry, Single, IStrokeStyle, Nullable{Single})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth, IStrokeStyle strokeStyle, Nullable<float> flatteningTolerance)
        {
            return ((IDeviceResourceFactory2)innerRefT).CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);
        }

        /// <inheritdoc cref="IDeviceContext1.PrimitiveBlend"/>
        public PrimitiveBlend PrimitiveBlend
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.PrimitiveBlend;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.PrimitiveBlend = value;
        }

        /// <inheritdoc cref="IDrawingContext1.FillOpacityMask(IDeviceBitmap, IBrush, Nullable{RectFloat}, Nullable{RectFloat})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, Nullable<RectFloat> dstRect, Nullable<RectFloat> srcRect)
        {
            ((IDrawingContext1)innerRefT).FillOpacityMask(opacityMask, brush, dstRect, srcRect);
        }

        /// <inheritdoc cref="IDrawingContext.Dpi"/>
        public VectorFloat Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Dpi;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Dpi = value;
        }

        /// <inheritdoc cref="IDrawingContext.BeginDraw"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginDraw()
        {
            innerRefT.BeginDraw();
        }

        /// <inheritdoc cref="IDrawingContext.EndDraw(out Tag, out Tag)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EndDraw(out Tag tag1, out Tag tag2)
        {
            innerRefT.EndDraw(out tag1, out tag2);
        }

        /// <inheritdoc cref="IDrawingContext1.AntialiasMode"/>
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

        /// <inheritdoc cref="IDrawingContext.PixelSize"/>
        public SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.PixelSize;
        }

        /// <inheritdoc cref="IDrawingContext.Size"/>
        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Size;
        }

        /// <inheritdoc cref="IDrawingContext.Tags"/>
        public TupleStruct<Tag, Tag> Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Tags;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Tags = value;
        }

        /// <inheritdoc cref="IDrawingContext1.TextAntialiasMode"/>
        public TextAntialiasMode TextAntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.TextAntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.TextAntialiasMode = value;
        }

        /// <inheritdoc cref="IDrawingContext1.TextRenderingParams"/>
        public ITextRenderingParams TextRenderingParams
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.TextRenderingParams;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.TextRenderingParams = value;
        }

        /// <inheritdoc cref="IDrawingContext.Transform"/>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Transform = value;
        }

        /// <inheritdoc cref="IDrawingContext.Clear(Nullable{ColorRgba128Float})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear(Nullable<PaintDotNet.Imaging.ColorRgba128Float> clearColor)
        {
            ((IDrawingContext)innerRefT).Clear(clearColor);
        }

        /// <inheritdoc cref="IDrawingContext.DrawBitmap(IDeviceBitmap, Nullable{RectFloat}, Single, PaintDotNet.Imaging.BitmapInterpolationMode, Nullable{RectFloat})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(IDeviceBitmap bitmap, Nullable<RectFloat> dstRect, float opacity, PaintDotNet.Imaging.BitmapInterpolationMode interpolationMode, Nullable<RectFloat> srcRect)
        {
            ((IDrawingContext)innerRefT).DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect);
        }

        /// <inheritdoc cref="IDrawingContext.DrawEllipse(EllipseFloat, IBrush, Single, IStrokeStyle)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(EllipseFloat ellipse, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IDrawingContext.DrawGeometry(IGeometry, IBrush, Single, IStrokeStyle)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(IGeometry geometry, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IDrawingContext.DrawLine(Point2Float, Point2Float, IBrush, Single, IStrokeStyle)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(Point2Float point0, Point2Float point1, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IDrawingContext.DrawRectangle(RectFloat, IBrush, Single, IStrokeStyle)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(RectFloat rect, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IDrawingContext.DrawRoundedRectangle(RoundedRectFloat, IBrush, Single, IStrokeStyle)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush, float strokeWidth, IStrokeStyle strokeStyle)
        {
            ((IDrawingContext)innerRefT).DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }

        /// <inheritdoc cref="IDrawingContext1.DrawText(String, DirectWrite.ITextFormat, RectFloat, IBrush, DrawTextOptions, DirectWrite.TextMeasuringMode)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, PaintDotNet.DirectWrite.ITextFormat textFormat, RectFloat layoutRect, IBrush defaultForegroundBrush, DrawTextOptions options, PaintDotNet.DirectWrite.TextMeasuringMode measuringMode)
        {
            innerRefT.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }

        /// <inheritdoc cref="IDrawingContext.DrawTextLayout(Point2Float, DirectWrite.ITextLayout, IBrush, DrawTextOptions)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(Point2Float origin, PaintDotNet.DirectWrite.ITextLayout textLayout, IBrush defaultForegroundBrush, DrawTextOptions options)
        {
            ((IDrawingContext)innerRefT).DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }

        /// <inheritdoc cref="IDrawingContext.FillEllipse(EllipseFloat, IBrush)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(EllipseFloat ellipse, IBrush brush)
        {
            innerRefT.FillEllipse(ellipse, brush);
        }

        /// <inheritdoc cref="IDrawingContext.FillGeometry(IGeometry, IBrush, IBrush)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(IGeometry geometry, IBrush brush, IBrush opacityBrush)
        {
            ((IDrawingContext)innerRefT).FillGeometry(geometry, brush, opacityBrush);
        }

        /// <inheritdoc cref="IDrawingContext.FillMesh(IMesh, IBrush)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(IMesh mesh, IBrush brush)
        {
            innerRefT.FillMesh(mesh, brush);
        }

        /// <inheritdoc cref="IDrawingContext.FillOpacityMask(IDeviceBitmap, IBrush, OpacityMaskContent, Nullable{RectFloat}, Nullable{RectFloat})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(IDeviceBitmap opacityMask, IBrush brush, OpacityMaskContent content, Nullable<RectFloat> dstRect, Nullable<RectFloat> srcRect)
        {
            ((IDrawingContext)innerRefT).FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);
        }

        /// <inheritdoc cref="IDrawingContext.FillRectangle(RectFloat, IBrush)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(RectFloat rect, IBrush brush)
        {
            innerRefT.FillRectangle(rect, brush);
        }

        /// <inheritdoc cref="IDrawingContext.FillRoundedRectangle(RoundedRectFloat, IBrush)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(RoundedRectFloat roundedRect, IBrush brush)
        {
            innerRefT.FillRoundedRectangle(roundedRect, brush);
        }

        /// <inheritdoc cref="IDrawingContext.Flush(out Tag, out Tag)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush(out Tag tag1, out Tag tag2)
        {
            innerRefT.Flush(out tag1, out tag2);
        }

        /// <inheritdoc cref="IDrawingContext1.IsInterpolationModeSupported(PaintDotNet.Imaging.BitmapInterpolationMode)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInterpolationModeSupported(PaintDotNet.Imaging.BitmapInterpolationMode mode)
        {
            return innerRefT.IsInterpolationModeSupported(mode);
        }

        /// <inheritdoc cref="IDrawingContext.PopAxisAlignedClip()"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            innerRefT.PopAxisAlignedClip();
        }

        /// <inheritdoc cref="IDrawingContext.PopLayer()"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            innerRefT.PopLayer();
        }

        /// <inheritdoc cref="IDrawingContext.PushAxisAlignedClip(RectFloat, AntialiasMode)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(RectFloat clipRect, AntialiasMode antialiasMode)
        {
            innerRefT.PushAxisAlignedClip(clipRect, antialiasMode);
        }

        /// <inheritdoc cref="IDrawingContext.PushLayer(ILayer, LayerParameters)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            innerRefT.PushLayer(layer, layerParameters);
        }

        /// <inheritdoc cref="IDrawingContext.RestoreDrawingState(IDrawingStateBlock)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            innerRefT.RestoreDrawingState(drawingStateBlock);
        }

        /// <inheritdoc cref="IDrawingContext.SaveDrawingState(IDrawingStateBlock)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(IDrawingStateBlock drawingStateBlock)
        {
            innerRefT.SaveDrawingState(drawingStateBlock);
        }

        /// <inheritdoc cref="IDrawingContext.MaximumBitmapSize"/>
        public int MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.MaximumBitmapSize;
        }

        /// <inheritdoc cref="IDrawingContext.PixelFormat"/>
        public Direct2DPixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.PixelFormat;
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateBitmapBrush(IDeviceBitmap, Nullable{BitmapBrushProperties}, Nullable{BrushProperties})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, Nullable<BitmapBrushProperties> bitmapBrushProperties, Nullable<BrushProperties> brushProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateCompatibleRenderTarget(Nullable{SizeFloat}, Nullable{SizeInt32}, Nullable{Direct2DPixelFormat}, CompatibleRenderTargetOptions)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(Nullable<SizeFloat> desiredSize, Nullable<SizeInt32> desiredPixelSize, Nullable<Direct2DPixelFormat> desiredPixelFormat, CompatibleRenderTargetOptions options)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateDeviceBitmap(SizeInt32, IntPtr, Int32, BitmapProperties)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmap(SizeInt32 size, nint srcData, int stride, BitmapProperties bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateDeviceBitmap(size, srcData, stride, bitmapProperties);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateDeviceBitmapFromBitmap(PaintDotNet.Imaging.IBitmapSource, Nullable{BitmapProperties})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmapFromBitmap(PaintDotNet.Imaging.IBitmapSource bitmapSource, Nullable<BitmapProperties> bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateGradientStopCollection(IReadOnlyList{GradientStopFloat}, Int32, Int32, Nullable{Gamma}, Nullable{ExtendMode})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(System.Collections.Generic.IReadOnlyList<GradientStopFloat> gradientStops, int startIndex, int length, Nullable<Gamma> colorInterpolationGamma, Nullable<ExtendMode> extendMode)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateLayer(Nullable{SizeFloat})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(Nullable<SizeFloat> size)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateLayer(size);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateLinearGradientBrush(LinearGradientBrushProperties, Nullable{BrushProperties}, IGradientStopCollection)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, Nullable<BrushProperties> brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateMesh()"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return innerRefT.CreateMesh();
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateRadialGradientBrush(RadialGradientBrushProperties, Nullable{BrushProperties}, IGradientStopCollection)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, Nullable<BrushProperties> brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateSharedBitmap(IDeviceBitmap, Nullable{BitmapProperties})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, Nullable<BitmapProperties> bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSharedBitmap(bitmap, bitmapProperties);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateSharedBitmap(PaintDotNet.Imaging.IBitmapLock, Nullable{BitmapProperties})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(PaintDotNet.Imaging.IBitmapLock bitmapLock, Nullable<BitmapProperties> bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSharedBitmap(bitmapLock, bitmapProperties);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.CreateSolidColorBrush(PaintDotNet.Imaging.ColorRgba128Float, Nullable{BrushProperties})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(PaintDotNet.Imaging.ColorRgba128Float color, Nullable<BrushProperties> brushProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSolidColorBrush(color, brushProperties);
        }

        /// <inheritdoc cref="IDeviceResourceFactory.IsSupported(RenderTargetProperties)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return innerRefT.IsSupported(renderTargetProperties);
        }

        /// <inheritdoc cref="IResourceCache.Factory"/>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }

        /// <inheritdoc cref="IResourceCache.SupportsResourceCaching"/>
        public bool SupportsResourceCaching
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.SupportsResourceCaching;
        }

        /// <inheritdoc cref="IResourceCache.GetCachedOrCreateResource(IResourceSource, Type)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.ComponentModel.IObjectRef GetCachedOrCreateResource(PaintDotNet.ObjectModel.IResourceSource resourceSource, Type interfaceType)
        {
            return innerRefT.GetCachedOrCreateResource(resourceSource, interfaceType);
        }

        /// <inheritdoc cref="IResourceCache.TryGetCachedResource(IResourceSource, Type)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.ComponentModel.IObjectRef TryGetCachedResource(PaintDotNet.ObjectModel.IResourceSource resourceSource, Type interfaceType)
        {
            return innerRefT.TryGetCachedResource(resourceSource, interfaceType);
        }

    }
}
