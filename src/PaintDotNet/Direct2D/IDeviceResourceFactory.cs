using System;
using System.Collections.Generic;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Creates the resources that are tied to one render target's device: brushes, bitmaps, layers,
    /// meshes, gradient stops and compatible render targets. The members are those that
    /// DeviceResourceFactoryProxy forwards.
    /// </summary>
    public interface IDeviceResourceFactory
        : IDirect2DResource
    {
        /// <summary>
        /// The largest width or height, in pixels, of a bitmap this device can create.
        /// </summary>
        int MaximumBitmapSize { get; }

        /// <summary>
        /// The pixel format and alpha mode of the render target.
        /// </summary>
        Direct2DPixelFormat PixelFormat { get; }

        IBitmapBrush CreateBitmapBrush(
            IDeviceBitmap bitmap,
            BitmapBrushProperties? bitmapBrushProperties = null,
            BrushProperties? brushProperties = null);

        IDeviceBitmapRenderTarget CreateCompatibleRenderTarget(
            SizeFloat? desiredSize = null,
            SizeInt32? desiredPixelSize = null,
            Direct2DPixelFormat? desiredPixelFormat = null,
            CompatibleRenderTargetOptions options = CompatibleRenderTargetOptions.None);

        /// <summary>
        /// Creates a bitmap of the given size, filled from the memory at <paramref name="srcData"/>
        /// (rows <paramref name="stride"/> bytes apart), or left uninitialized when it is zero.
        /// </summary>
        IDeviceBitmap CreateDeviceBitmap(
            SizeInt32 size,
            IntPtr srcData,
            int stride,
            BitmapProperties bitmapProperties);

        IDeviceBitmap CreateDeviceBitmapFromBitmap(
            IBitmapSource bitmapSource,
            BitmapProperties? bitmapProperties = null);

        /// <summary>
        /// Creates a gradient stop collection from <paramref name="length"/> stops of
        /// <paramref name="gradientStops"/>, starting at <paramref name="startIndex"/>. A null gamma
        /// or extend mode takes Direct2D's default (sRGB gamma, clamp).
        /// </summary>
        IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma? colorInterpolationGamma = null,
            ExtendMode? extendMode = null);

        /// <summary>
        /// Creates a layer; a null size lets the layer grow to what is drawn into it.
        /// </summary>
        ILayer CreateLayer(SizeFloat? size = null);

        ILinearGradientBrush CreateLinearGradientBrush(
            LinearGradientBrushProperties linearGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection);

        IMesh CreateMesh();

        IRadialGradientBrush CreateRadialGradientBrush(
            RadialGradientBrushProperties radialGradientBrushProperties,
            BrushProperties? brushProperties,
            IGradientStopCollection gradientStopCollection);

        /// <summary>
        /// Creates a bitmap that shares the memory of another device bitmap.
        /// </summary>
        IDeviceBitmap CreateSharedBitmap(
            IDeviceBitmap bitmap,
            BitmapProperties? bitmapProperties = null);

        /// <summary>
        /// Creates a bitmap that draws straight from a locked bitmap's memory, which must stay
        /// locked while the device bitmap is in use.
        /// </summary>
        IDeviceBitmap CreateSharedBitmap(
            IBitmapLock bitmapLock,
            BitmapProperties? bitmapProperties = null);

        ISolidColorBrush CreateSolidColorBrush(
            ColorRgba128Float color,
            BrushProperties? brushProperties = null);

        /// <summary>
        /// Tells whether the render target would accept the given properties.
        /// </summary>
        bool IsSupported(RenderTargetProperties renderTargetProperties);
    }
}
