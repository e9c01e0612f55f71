using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DrawingContextProxy
        : ObjectRefProxy<IDrawingContext>, IDrawingContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawingContextProxy(IDrawingContext objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions) { }
        
        public global::PaintDotNet.Direct2D.AntialiasMode AntialiasMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.AntialiasMode;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.AntialiasMode = value;
        }
        
        public VectorFloat Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Dpi;
        }
        
        public PaintDotNet.Rendering.SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.PixelSize;
        }
        
        public PaintDotNet.Rendering.SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Size;
        }
        
        public TupleStruct<PaintDotNet.Direct2D.Tag, PaintDotNet.Direct2D.Tag> Tags
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Tags;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Tags = value;
        }
        
        public global::PaintDotNet.Direct2D.TextAntialiasMode TextAntialiasMode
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
        
        public PaintDotNet.Rendering.Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => innerRefT.Transform = value;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear(PaintDotNet.Imaging.ColorRgba128Float? clearColor)
        {
            innerRefT.Clear(clearColor);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawBitmap(PaintDotNet.Direct2D.IDeviceBitmap bitmap, PaintDotNet.Rendering.RectFloat? dstRect, float opacity, PaintDotNet.Imaging.BitmapInterpolationMode interpolationMode, PaintDotNet.Rendering.RectFloat? srcRect)
        {
            innerRefT.DrawBitmap(bitmap, dstRect, opacity, interpolationMode, srcRect);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawEllipse(PaintDotNet.Rendering.EllipseFloat ellipse, PaintDotNet.Direct2D.IBrush brush, float strokeWidth, PaintDotNet.Direct2D.IStrokeStyle strokeStyle)
        {
            innerRefT.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawGeometry(PaintDotNet.Direct2D.IGeometry geometry, PaintDotNet.Direct2D.IBrush brush, float strokeWidth, PaintDotNet.Direct2D.IStrokeStyle strokeStyle)
        {
            innerRefT.DrawGeometry(geometry, brush, strokeWidth, strokeStyle);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawLine(PaintDotNet.Rendering.Point2Float point0, PaintDotNet.Rendering.Point2Float point1, PaintDotNet.Direct2D.IBrush brush, float strokeWidth, PaintDotNet.Direct2D.IStrokeStyle strokeStyle)
        {
            innerRefT.DrawLine(point0, point1, brush, strokeWidth, strokeStyle);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRectangle(PaintDotNet.Rendering.RectFloat rect, PaintDotNet.Direct2D.IBrush brush, float strokeWidth, PaintDotNet.Direct2D.IStrokeStyle strokeStyle)
        {
            innerRefT.DrawRectangle(rect, brush, strokeWidth, strokeStyle);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawRoundedRectangle(PaintDotNet.Rendering.RoundedRectFloat roundedRect, PaintDotNet.Direct2D.IBrush brush, float strokeWidth, PaintDotNet.Direct2D.IStrokeStyle strokeStyle)
        {
            innerRefT.DrawRoundedRectangle(roundedRect, brush, strokeWidth, strokeStyle);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawText(string text, PaintDotNet.DirectWrite.ITextFormat textFormat, PaintDotNet.Rendering.RectFloat layoutRect, PaintDotNet.Direct2D.IBrush defaultForegroundBrush, global::PaintDotNet.Direct2D.DrawTextOptions options, PaintDotNet.DirectWrite.TextMeasuringMode measuringMode)
        {
            innerRefT.DrawText(text, textFormat, layoutRect, defaultForegroundBrush, options, measuringMode);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void DrawTextLayout(PaintDotNet.Rendering.Point2Float origin, PaintDotNet.DirectWrite.ITextLayout textLayout, PaintDotNet.Direct2D.IBrush defaultForegroundBrush, global::PaintDotNet.Direct2D.DrawTextOptions options)
        {
            innerRefT.DrawTextLayout(origin, textLayout, defaultForegroundBrush, options);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillEllipse(PaintDotNet.Rendering.EllipseFloat ellipse, PaintDotNet.Direct2D.IBrush brush)
        {
            innerRefT.FillEllipse(ellipse, brush);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillGeometry(PaintDotNet.Direct2D.IGeometry geometry, PaintDotNet.Direct2D.IBrush brush, PaintDotNet.Direct2D.IBrush opacityBrush)
        {
            innerRefT.FillGeometry(geometry, brush, opacityBrush);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillMesh(PaintDotNet.Direct2D.IMesh mesh, PaintDotNet.Direct2D.IBrush brush)
        {
            innerRefT.FillMesh(mesh, brush);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillOpacityMask(PaintDotNet.Direct2D.IDeviceBitmap opacityMask, PaintDotNet.Direct2D.IBrush brush, global::PaintDotNet.Direct2D.OpacityMaskContent content, PaintDotNet.Rendering.RectFloat? dstRect, PaintDotNet.Rendering.RectFloat? srcRect)
        {
            innerRefT.FillOpacityMask(opacityMask, brush, content, dstRect, srcRect);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRectangle(PaintDotNet.Rendering.RectFloat rect, PaintDotNet.Direct2D.IBrush brush)
        {
            innerRefT.FillRectangle(rect, brush);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FillRoundedRectangle(PaintDotNet.Rendering.RoundedRectFloat roundedRect, PaintDotNet.Direct2D.IBrush brush)
        {
            innerRefT.FillRoundedRectangle(roundedRect, brush);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Flush(out PaintDotNet.Direct2D.Tag tag1, out PaintDotNet.Direct2D.Tag tag2)
        {
            innerRefT.Flush(out tag1, out tag2);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public System.Boolean IsInterpolationModeSupported(PaintDotNet.Imaging.BitmapInterpolationMode mode)
        {
            return innerRefT.IsInterpolationModeSupported(mode);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopAxisAlignedClip()
        {
            innerRefT.PopAxisAlignedClip();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PopLayer()
        {
            innerRefT.PopLayer();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushAxisAlignedClip(PaintDotNet.Rendering.RectFloat clipRect, global::PaintDotNet.Direct2D.AntialiasMode antialiasMode)
        {
            innerRefT.PushAxisAlignedClip(clipRect, antialiasMode);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(PaintDotNet.Direct2D.ILayer layer, LayerParameters layerParameters)
        {
            innerRefT.PushLayer(layer, layerParameters);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RestoreDrawingState(PaintDotNet.Direct2D.IDrawingStateBlock drawingStateBlock)
        {
            innerRefT.RestoreDrawingState(drawingStateBlock);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SaveDrawingState(PaintDotNet.Direct2D.IDrawingStateBlock drawingStateBlock)
        {
            innerRefT.SaveDrawingState(drawingStateBlock);
        }
        
        public System.Int32 MaximumBitmapSize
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
        public PaintDotNet.Direct2D.IBitmapBrush CreateBitmapBrush(PaintDotNet.Direct2D.IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(PaintDotNet.Rendering.SizeFloat? desiredSize, PaintDotNet.Rendering.SizeInt32? desiredPixelSize, Direct2DPixelFormat? desiredPixelFormat, global::PaintDotNet.Direct2D.CompatibleRenderTargetOptions options)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IDeviceBitmap CreateDeviceBitmap(PaintDotNet.Rendering.SizeInt32 size, global::System.IntPtr srcData, System.Int32 stride, BitmapProperties bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateDeviceBitmap(size, srcData, stride, bitmapProperties);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IDeviceBitmap CreateDeviceBitmapFromBitmap(PaintDotNet.Imaging.IBitmapSource bitmapSource, BitmapProperties? bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IGradientStopCollection CreateGradientStopCollection(System.Collections.Generic.IReadOnlyList<GradientStopFloat> gradientStops, System.Int32 startIndex, System.Int32 length, PaintDotNet.Direct2D.Gamma? colorInterpolationGamma, PaintDotNet.Direct2D.ExtendMode? extendMode)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.ILayer CreateLayer(PaintDotNet.Rendering.SizeFloat? size)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateLayer(size);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, PaintDotNet.Direct2D.IGradientStopCollection gradientStopCollection)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IMesh CreateMesh()
        {
            return innerRefT.CreateMesh();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, PaintDotNet.Direct2D.IGradientStopCollection gradientStopCollection)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IDeviceBitmap CreateSharedBitmap(PaintDotNet.Direct2D.IDeviceBitmap bitmap, BitmapProperties? bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSharedBitmap(bitmap, bitmapProperties);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IDeviceBitmap CreateSharedBitmap(PaintDotNet.Imaging.IBitmapLock bitmapLock, BitmapProperties? bitmapProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSharedBitmap(bitmapLock, bitmapProperties);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.ISolidColorBrush CreateSolidColorBrush(PaintDotNet.Imaging.ColorRgba128Float color, BrushProperties? brushProperties)
        {
            return ((IDeviceResourceFactory)innerRefT).CreateSolidColorBrush(color, brushProperties);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public System.Boolean IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return innerRefT.IsSupported(renderTargetProperties);
        }
        
        public PaintDotNet.Direct2D.IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
        
        public System.Boolean SupportsResourceCaching
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.SupportsResourceCaching;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.ComponentModel.IObjectRef GetCachedOrCreateResource(PaintDotNet.ObjectModel.IResourceSource resourceSource, global::System.Type interfaceType)
        {
            return innerRefT.GetCachedOrCreateResource(resourceSource, interfaceType);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.ComponentModel.IObjectRef TryGetCachedResource(PaintDotNet.ObjectModel.IResourceSource resourceSource, global::System.Type interfaceType)
        {
            return innerRefT.TryGetCachedResource(resourceSource, interfaceType);
        }
    }
}
