/*
 * Wraps the core IDeviceResourceFactory creation calls in shorter overloads that build the
 * property structs those calls need and fill in defaults: clamp extend modes, nearest-neighbor
 * sampling, opacity 1, identity transform, 96 DPI, and null gamma or extend mode for gradients.
 * Each method makes one factory call and returns its result. The surface overload is the
 * exception: it also wraps the result in a proxy that carries the imaging bitmap the result was
 * made from.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    public static class DeviceResourceFactoryExtensions
    {
        /// <summary>
        /// Packs the sampling options into BitmapBrushProperties and the opacity and transform into
        /// BrushProperties. A null transform becomes Matrix3x2Float.Identity, so bitmap pixels map
        /// one-to-one unless a transform is given.
        /// </summary>
        public static IBitmapBrush CreateBitmapBrush(
            this IDeviceResourceFactory factory,
            IDeviceBitmap bitmap,
            ExtendMode extendModeX = ExtendMode.Clamp,
            ExtendMode extendModeY = ExtendMode.Clamp,
            BitmapInterpolationMode interpolationMode = BitmapInterpolationMode.NearestNeighbor,
            float opacity = 1.0f,
            Matrix3x2Float? transform = null)
        {
            BitmapBrushProperties bitmapBrushProperties = new BitmapBrushProperties(extendModeX, extendModeY, interpolationMode);
            BrushProperties brushProperties = new BrushProperties(opacity, transform ?? Matrix3x2Float.Identity);

            IBitmapBrush bitmapBrush = factory.CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties);
            return bitmapBrush;
        }

        /// <summary>
        /// A null DPI falls back to 96 on each axis separately, so passing only dpiX = 144 gives
        /// 144 by 96.
        /// </summary>
        public static IDeviceBitmap CreateDeviceBitmap(
            this IDeviceResourceFactory factory,
            SizeInt32 size,
            DxgiFormat format,
            AlphaMode alphaMode,
            float? dpiX = null,
            float? dpiY = null)
        {
            return factory.CreateDeviceBitmap(
                size,
                new BitmapProperties(new Direct2DPixelFormat(format, alphaMode), dpiX ?? 96, dpiY ?? 96));
        }

        public static IDeviceBitmap CreateDeviceBitmapFromBitmap(
            this IDeviceResourceFactory factory,
            IBitmapSource bitmapSource,
            Direct2DPixelFormat pixelFormat,
            float? dpiX = null,
            float? dpiY = null)
        {
            return factory.CreateDeviceBitmapFromBitmap(
                bitmapSource,
                new BitmapProperties(pixelFormat, dpiX ?? 96, dpiY ?? 96));
        }

        /// <summary>
        /// Forwards to the core overload with IntPtr.Zero and 0 as the arguments after the size, so
        /// only the size and the properties describe the new bitmap.
        /// </summary>
        public static IDeviceBitmap CreateDeviceBitmap(this IDeviceResourceFactory factory, SizeInt32 size, BitmapProperties bitmapProperties)
        {
            return factory.CreateDeviceBitmap(size, IntPtr.Zero, 0, bitmapProperties);
        }

        public static IDeviceBitmap CreateDeviceBitmap(this IDeviceResourceFactory factory, int width, int height, BitmapProperties bitmapProperties)
        {
            return factory.CreateDeviceBitmap(new SizeInt32(width, height), bitmapProperties);
        }

        /// <summary>
        /// Pbgra32 keeps a premultiplied alpha channel when supportAlpha is true. Otherwise Bgr32
        /// is used, so the device bitmap ignores the surface's alpha bytes.
        /// </summary>
        public static IDeviceBitmap CreateDeviceBitmapFromSurface(this IDeviceResourceFactory factory, ISurface<ColorBgra> surface, bool supportAlpha)
        {
            PixelFormat format = supportAlpha ? PixelFormats.Pbgra32 : PixelFormats.Bgr32;

            // CreateAliasedImagingBitmap gives an imaging-bitmap view of the surface in the chosen
            // format. The device bitmap is then created from it with null properties.
            IBitmap nativeBitmap = surface.CreateAliasedImagingBitmap(format);

            Direct2D.Proxies.DeviceBitmapProxy deviceBitmap = new Direct2D.Proxies.DeviceBitmapProxy(
                factory.CreateDeviceBitmapFromBitmap(nativeBitmap, null),
                ObjectRefProxyOptions.ProxyDispose
                    | ObjectRefProxyOptions.Cleanup);
            // Registering nativeBitmap as a cleanup object ties its lifetime to the returned
            // proxy, so the caller disposes one object instead of tracking two.
            deviceBitmap.AddCleanupObject(nativeBitmap);

            return deviceBitmap;
        }

        /// <summary>
        /// The range overloads pass null for both gamma and extend mode, so the core method applies
        /// its own defaults. They do not check gradientStops and leave startIndex and length to the
        /// core method.
        /// </summary>
        public static IGradientStopCollection CreateGradientStopCollection(
            this IDeviceResourceFactory factory,
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length)
        {
            return factory.CreateGradientStopCollection(gradientStops, startIndex, length, null, null);
        }

        public static IGradientStopCollection CreateGradientStopCollection(
            this IDeviceResourceFactory factory,
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma colorInterpolationGamma)
        {
            return factory.CreateGradientStopCollection(gradientStops, startIndex, length, colorInterpolationGamma, null);
        }

        public static IGradientStopCollection CreateGradientStopCollection(
            this IDeviceResourceFactory factory,
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            ExtendMode extendMode)
        {
            return factory.CreateGradientStopCollection(gradientStops, startIndex, length, null, extendMode);
        }

        /// <summary>
        /// The whole-list overloads validate gradientStops first, because reading Count on null
        /// would otherwise throw a NullReferenceException instead of an argument error. The range
        /// is then 0 to Count; for example, three stops give start 0 and length 3.
        /// </summary>
        public static IGradientStopCollection CreateGradientStopCollection(
            this IDeviceResourceFactory factory,
            IReadOnlyList<GradientStopFloat> gradientStops)
        {
            Validate.IsNotNull(gradientStops, nameof(gradientStops));

            return factory.CreateGradientStopCollection(gradientStops, 0, gradientStops.Count, null, null);
        }

        public static IGradientStopCollection CreateGradientStopCollection(
            this IDeviceResourceFactory factory,
            IReadOnlyList<GradientStopFloat> gradientStops,
            Gamma colorInterpolationGamma)
        {
            Validate.IsNotNull(gradientStops, nameof(gradientStops));

            return factory.CreateGradientStopCollection(gradientStops, 0, gradientStops.Count, colorInterpolationGamma, null);
        }

        public static IGradientStopCollection CreateGradientStopCollection(
            this IDeviceResourceFactory factory,
            IReadOnlyList<GradientStopFloat> gradientStops,
            ExtendMode extendMode)
        {
            Validate.IsNotNull(gradientStops, nameof(gradientStops));

            return factory.CreateGradientStopCollection(gradientStops, 0, gradientStops.Count, null, extendMode);
        }

        /// <summary>
        /// The array overload is the only one that sets both gamma and extend mode, and it takes
        /// its length from Length.
        /// </summary>
        public static IGradientStopCollection CreateGradientStopCollection(
            this IDeviceResourceFactory factory,
            GradientStopFloat[] gradientStops,
            Gamma colorInterpolationGamma,
            ExtendMode extendMode)
        {
            Validate.IsNotNull(gradientStops, nameof(gradientStops));

            return factory.CreateGradientStopCollection(gradientStops, 0, gradientStops.Length, colorInterpolationGamma, extendMode);
        }

        /// <summary>
        /// Uses the identity transform, so the brush is neither scaled nor moved.
        /// </summary>
        public static ISolidColorBrush CreateSolidColorBrush(
            this IDeviceResourceFactory factory,
            ColorRgba128Float color,
            float brushOpacity)
        {
            return factory.CreateSolidColorBrush(color, brushOpacity, Matrix3x2Float.Identity);
        }

        public static ISolidColorBrush CreateSolidColorBrush(
            this IDeviceResourceFactory factory,
            ColorRgba128Float color,
            float brushOpacity,
            Matrix3x2Float brushTransform)
        {
            BrushProperties properties = new BrushProperties(brushOpacity, brushTransform);
            ISolidColorBrush brush = factory.CreateSolidColorBrush(color, properties);
            return brush;
        }

        /// <summary>
        /// Builds render-target properties with zero DPI. Any omitted argument becomes
        /// DxgiFormat.Unknown with AlphaMode.Unknown, RenderTargetUsage.None or
        /// FeatureLevel.Default. The method then asks the factory whether such a target can be
        /// made; for example, IsSupported(type) alone checks the type with every other field left
        /// at those values.
        /// </summary>
        public static bool IsSupported(
            this IDeviceResourceFactory factory,
            RenderTargetType type,
            Direct2DPixelFormat? pixelFormat = null,
            RenderTargetUsage? usage = null,
            FeatureLevel? minLevel = null)
        {
            RenderTargetProperties properties = new RenderTargetProperties(
                type,
                pixelFormat ?? new Direct2DPixelFormat(DxgiFormat.Unknown, AlphaMode.Unknown),
                0,
                0,
                usage ?? RenderTargetUsage.None,
                minLevel ?? FeatureLevel.Default);

            bool isSupported = factory.IsSupported(properties);
            return isSupported;
        }
    }
}
