/*
 * Each member is a single call on innerRefT, the wrapped factory reached through the
 * ObjectRefProxy base. Arguments go on unchanged, nulls included. The created resources are
 * returned as the wrapped factory gives them, without wrapping them in proxies. Any argument
 * checks and exceptions come from the wrapped object, not from this class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Forwards every member of the version-2 resource factory, the geometry realizations
    /// included, to the wrapped object and keeps no state of its own;
    /// DeviceResourceFactory2ProxyFactory creates it.
    /// </summary>
    public class DeviceResourceFactory2Proxy
        : ObjectRefProxy<IDeviceResourceFactory2>,
          IDeviceResourceFactory2
    {
        /// <summary>
        /// Hands the wrapped factory and the options to the base; every member reaches the wrapped
        /// factory through innerRefT.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceResourceFactory2Proxy(IDeviceResourceFactory2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// A null flattening tolerance is forwarded as null.
        /// </summary>
        public IGeometryRealization CreateFilledGeometryRealization(IGeometry geometry, float? flatteningTolerance)
            => this.innerRefT.CreateFilledGeometryRealization(geometry, flatteningTolerance);

        public IGeometryRealization CreateStrokedGeometryRealization(IGeometry geometry, float strokeWidth, IStrokeStyle strokeStyle, float? flatteningTolerance)
            => this.innerRefT.CreateStrokedGeometryRealization(geometry, strokeWidth, strokeStyle, flatteningTolerance);

        /// <summary>
        /// Read from the wrapped factory on every access; nothing is cached.
        /// </summary>
        public int MaximumBitmapSize => this.innerRefT.MaximumBitmapSize;

        public Direct2DPixelFormat PixelFormat => this.innerRefT.PixelFormat;

        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
            => this.innerRefT.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);

        /// <summary>
        /// All four arguments are forwarded as given, including nulls for the sizes and format.
        /// </summary>
        public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize, SizeInt32? desiredPixelSize, Direct2DPixelFormat? desiredPixelFormat, CompatibleRenderTargetOptions options)
            => this.innerRefT.CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);

        /// <summary>
        /// The pointer and stride are forwarded unchecked; the proxy never reads the buffer.
        /// </summary>
        public IDeviceBitmap CreateDeviceBitmap(SizeInt32 size, IntPtr srcData, int stride, BitmapProperties bitmapProperties)
            => this.innerRefT.CreateDeviceBitmap(size, srcData, stride, bitmapProperties);

        public IDeviceBitmap CreateDeviceBitmapFromBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties)
            => this.innerRefT.CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);

        /// <summary>
        /// The list, startIndex and length are forwarded unchanged, with no range check here.
        /// </summary>
        public IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> gradientStops, int startIndex, int length, Gamma? colorInterpolationGamma, ExtendMode? extendMode)
            => this.innerRefT.CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);

        public ILayer CreateLayer(SizeFloat? size) => this.innerRefT.CreateLayer(size);

        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
            => this.innerRefT.CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);

        public IMesh CreateMesh() => this.innerRefT.CreateMesh();

        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
            => this.innerRefT.CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);

        /// <summary>
        /// Overload that takes another device bitmap; it calls the wrapped factory's matching
        /// overload.
        /// </summary>
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties)
            => this.innerRefT.CreateSharedBitmap(bitmap, bitmapProperties);

        /// <summary>
        /// Overload that takes a bitmap lock; overload resolution picks the wrapped factory's lock
        /// form.
        /// </summary>
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties)
            => this.innerRefT.CreateSharedBitmap(bitmapLock, bitmapProperties);

        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties)
            => this.innerRefT.CreateSolidColorBrush(color, brushProperties);

        public bool IsSupported(RenderTargetProperties renderTargetProperties)
            => this.innerRefT.IsSupported(renderTargetProperties);

        /// <summary>
        /// Read from the wrapped factory each time.
        /// </summary>
        public IDirect2DFactory Factory => this.innerRefT.Factory;
    }
}
