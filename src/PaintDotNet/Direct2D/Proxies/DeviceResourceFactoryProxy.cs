using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    internal sealed class DeviceResourceFactoryProxyFactory : ObjectRefProxyFactory
    {
        /// <param name="objectRef">The <see cref="IObjectRef"/> to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DeviceResourceFactoryProxy((IDeviceResourceFactory)objectRef, proxyOptions);
        }
    }

    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class DeviceResourceFactoryProxy
        : ObjectRefProxy<IDeviceResourceFactory>
        , IDeviceResourceFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceResourceFactoryProxy"/> class.
        /// </summary>
        /// <param name="objectRef">The object reference to wrap.</param>
        /// <param name="proxyOptions">The option flags for this proxy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceResourceFactoryProxy(IDeviceResourceFactory objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        #region IDeviceResourceFactory Interface
        #region Methods
        /// <summary>
        /// Creates a bitmap brush.
        /// </summary>
        /// <param name="bitmap">The <see cref="IDeviceBitmap"/> to associate with the new brush.</param>
        /// <param name="bitmapBrushProperties">The properties to associate with the new brush.</param>
        /// <param name="brushProperties">The basic brush properties to associate with the new brush.</param>
        /// <returns>
        /// Returns an <see cref="IBitmapBrush"/> instance containing the requested bitmap brush.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapBrush CreateBitmapBrush(IDeviceBitmap bitmap, BitmapBrushProperties? bitmapBrushProperties, BrushProperties? brushProperties)
        {
            return innerRefT.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
        }
        /// <summary>
        /// Creates an <see cref="IDeviceBitmapRenderTarget"/> that is compatible with an existing <see cref="IDevice"/> instance.
        /// </summary>
        /// <param name="desiredSize">The size of the new render target in DIPS. When null, the new render target has the same size as this instance.</param>
        /// <param name="desiredPixelSize">The size of the new render target in pixels. When null, the new render target has the same size as this instance.</param>
        /// <param name="desiredPixelFormat">The pixel format of the new render target. When null, the new render target has the same pixel format as this instance.</param>
        /// <param name="options">A value indicating whether the new render target should support Gdi.</param>
        /// <returns>
        /// Returns an instance of the new device bitmap render target.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(SizeFloat? desiredSize, SizeInt32? desiredPixelSize, Direct2DPixelFormat? desiredPixelFormat, CompatibleRenderTargetOptions options)
        {
            return innerRefT.CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredPixelFormat, options);
        }
        /// <summary>
        /// Creates an <see cref="IDeviceBitmap"/> instance.
        /// </summary>
        /// <param name="size">The size of the bitmap, in pixels.</param>
        /// <param name="srcData">The source data used to create the bitmap or null. The default is null.</param>
        /// <param name="stride">The stride of the source data, in bytes, or zero if srcData is null.</param>
        /// <param name="bitmapProperties">The properties of the new bitmap.</param>
        /// <returns>
        /// Returns the created <see cref="IDeviceBitmap"/> instance.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmap(SizeInt32 size, nint srcData, Int32 stride, BitmapProperties bitmapProperties)
        {
            return innerRefT.CreateDeviceBitmap(size, srcData, stride, bitmapProperties);
        }
        /// <summary>
        /// Creates an <see cref="IDeviceBitmap"/> from an <see cref="IBitmapSource"/>.
        /// </summary>
        /// <param name="bitmapSource">The <see cref="IBitmapSource"/> to load into the <see cref="IDeviceBitmap"/>.</param>
        /// <param name="bitmapProperties">The properties of the new bitmap.</param>
        /// <returns>
        /// Returns an instance of the new device bitmap.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateDeviceBitmapFromBitmap(IBitmapSource bitmapSource, BitmapProperties? bitmapProperties)
        {
            return innerRefT.CreateDeviceBitmapFromBitmap(bitmapSource, bitmapProperties);
        }
        /// <summary>
        /// Creates an <see cref="IGradientStopCollection"/> from a supplied array of <see cref="GradientStopFloat"/> structures.
        /// </summary>
        /// <param name="gradientStops">The collection of gradient stops to copy data from.</param>
        /// <param name="startIndex">The start index in <paramref name="gradientStops"/>.</param>
        /// <param name="length">The count of gradient stops in <paramref name="gradientStops"/> to copy from.</param>
        /// <param name="colorInterpolationGamma">The gamma in which the colors are interpolated.</param>
        /// <param name="extendMode">Specifies the behavior of the gradient outside of its bounds.</param>
        /// <returns>
        /// Returns the created <see cref="IGradientStopCollection"/> instance.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(IReadOnlyList<GradientStopFloat> gradientStops, Int32 startIndex, Int32 length, Gamma? colorInterpolationGamma, ExtendMode? extendMode)
        {
            return innerRefT.CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, extendMode);
        }
        /// <summary>
        /// Creates an <see cref="ILayer"/> from an optional immutable size.
        /// </summary>
        /// <param name="size">The optional size of the layer.</param>
        /// <returns>
        /// Returns an instance of the new <see cref="ILayer"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILayer CreateLayer(SizeFloat? size)
        {
            return innerRefT.CreateLayer(size);
        }
        /// <summary>
        /// Creates an <see cref="ILinearGradientBrush"/> from a supplied array of gradient stops.
        /// </summary>
        /// <param name="linearGradientBrushProperties">The start and end points of the gradient axis.</param>
        /// <param name="brushProperties">The basic brush properties to associate with the new brush.</param>
        /// <param name="gradientStopCollection">The color and position of each stop in the brush.</param>
        /// <returns>
        /// Returns the created <see cref="ILinearGradientBrush"/> instance.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties linearGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return innerRefT.CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection);
        }
        /// <summary>
        /// Creates a complex mesh.
        /// </summary>
        /// <returns>
        /// Returns an instance of the new mesh.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IMesh CreateMesh()
        {
            return innerRefT.CreateMesh();
        }
        /// <summary>
        /// Creates an <see cref="IRadialGradientBrush"/> from a supplied array of gradient stops.
        /// </summary>
        /// <param name="radialGradientBrushProperties">The center, gradient origin offset, and radii of the gradient.</param>
        /// <param name="brushProperties">The basic brush properties to associate with the new brush.</param>
        /// <param name="gradientStopCollection">The color and position of each stop in the brush.</param>
        /// <returns>
        /// Returns the created <see cref="IRadialGradientBrush"/> instance.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRadialGradientBrush CreateRadialGradientBrush(RadialGradientBrushProperties radialGradientBrushProperties, BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
        {
            return innerRefT.CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection);
        }
        /// <summary>
        /// Creates an <see cref="IDeviceBitmap"/> in this render target that may be wrapped by other render targets.
        /// </summary>
        /// <param name="bitmap">The <see cref="IDeviceBitmap"/> to interpret.</param>
        /// <param name="bitmapProperties">An optional <see cref="BitmapProperties"/> structure.</param>
        /// <returns>
        /// Returns an <see cref="IDeviceBitmap"/> instance which can be shared with other <see cref="IDevice"/> instances.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IDeviceBitmap bitmap, BitmapProperties? bitmapProperties)
        {
            return innerRefT.CreateSharedBitmap(bitmap, bitmapProperties);
        }
        /// <summary>
        /// Creates an <see cref="IDeviceBitmap"/> in this render target that may be wrapped by other render targets.
        /// </summary>
        /// <param name="bitmapLock">The <see cref="IBitmapLock"/> to interpret.</param>
        /// <param name="bitmapProperties">An optional <see cref="BitmapProperties"/> structure.</param>
        /// <returns>
        /// Returns an <see cref="IDeviceBitmap"/> instance which can be shared with other <see cref="IDevice"/> instances.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceBitmap CreateSharedBitmap(IBitmapLock bitmapLock, BitmapProperties? bitmapProperties)
        {
            return innerRefT.CreateSharedBitmap(bitmapLock, bitmapProperties);
        }
        /// <summary>
        /// Creates an <see cref="ISolidColorBrush"/> with the specified color.
        /// </summary>
        /// <param name="color">The color of the solid brush.</param>
        /// <param name="brushProperties">The basic brush properties to associate with the new brush.</param>
        /// <returns>
        /// Returns an instance of the new <see cref="ISolidColorBrush"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrush CreateSolidColorBrush(ColorRgba128Float color, BrushProperties? brushProperties)
        {
            return innerRefT.CreateSolidColorBrush(color, brushProperties);
        }
        /// <summary>
        /// Gets a value indicating whether or not the specified properties are supported.
        /// </summary>
        /// <param name="renderTargetProperties">The properties to check whether this render target supports.</param>
        /// <returns>
        /// Returns a <see cref="Boolean"/> value indicating whether or not the specified properties are supported.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Boolean IsSupported(RenderTargetProperties renderTargetProperties)
        {
            return innerRefT.IsSupported(renderTargetProperties);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the maximum supported length of the major axis of a two dimensional, resource backing bitmap.
        /// </summary>
        public Int32 MaximumBitmapSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.MaximumBitmapSize;
        }
        /// <summary>
        /// Gets the pixel format the current <see cref="IDevice"/> supports for resource backing bitmaps.
        /// </summary>
        public Direct2DPixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.PixelFormat;
        }
        /// <summary>
        /// Gets the associated factory.
        /// </summary>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => innerRefT.Factory;
        }
        #endregion
        #endregion

    }

}
