using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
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
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class DeviceResourceFactory1ProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DeviceResourceFactory1Proxy((IDeviceResourceFactory1)objectRef, proxyOptions);
        }
    }
}

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Provides a typed object reference proxy.
    /// </summary>
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DeviceResourceFactory1Proxy
        : ObjectRefProxy<IDeviceResourceFactory1>
        , IDeviceResourceFactory1
    {
    
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceResourceFactory1Proxy"/> class.
        /// </summary>
        /// <param name="objectRef">The wrapped object reference.</param>
        /// <param name="proxyOptions">The proxy options.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceResourceFactory1Proxy(
            IDeviceResourceFactory1 objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }
    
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

    }

}
