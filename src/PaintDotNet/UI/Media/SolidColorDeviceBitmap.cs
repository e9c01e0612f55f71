/*
 * A freezable device image that turns a single color into a Direct2D bitmap with a given pixel
 * size, DXGI format and alpha mode, plus a static cache of instances keyed by color and format.
 * The read-only Size is derived from PixelSize and Resolution by a coercion callback, and changes
 * to either of those re-run it. Creating the device resource snapshots the properties and
 * premultiplies the color. It then fills an imaging bitmap source with that color, converts the
 * source to the target pixel format and uploads it to the device context.
 * CanUpdateDirect2DResource refuses in-place updates for every resource.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Direct2D1;
// using PaintDotNet.Graphics; (no such namespace: it would hide System.Drawing.Graphics in the PaintDotNet namespaces)
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using System;
using System.Windows;
using System.Numerics;
using AlphaMode = PaintDotNet.Direct2D.AlphaMode;

namespace PaintDotNet.UI.Media
{
    internal sealed class SolidColorDeviceBitmap : DeviceImage, IResourceProvider<IDeviceBitmap>
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register(
                nameof(Color),
                typeof(ColorRgba128Float),
                typeof(SolidColorDeviceBitmap),
                new PropertyMetadata(ColorRgba128Float.Transparent));

        /// <summary>
        /// Defaults to 1x1 pixels, and the change callback re-coerces Size so it follows the new
        /// pixel count.
        /// </summary>
        public static readonly DependencyProperty PixelSizeProperty =
            DependencyProperty.Register(
                nameof(PixelSize),
                typeof(SizeInt32),
                typeof(SolidColorDeviceBitmap),
                new PropertyMetadata(
                    new SizeInt32(1, 1),
                    (DependencyObject s, DependencyPropertyChangedEventArgs e) => ((SolidColorDeviceBitmap)s).PixelSizePropertyChanged(e)));

        /// <summary>
        /// Defaults to 96 DPI on both axes, at which Size equals PixelSize; the change callback
        /// re-coerces Size.
        /// </summary>
        public static readonly DependencyProperty ResolutionProperty =
            DependencyProperty.Register(
                nameof(Resolution),
                typeof(Vector2Double),
                typeof(SolidColorDeviceBitmap),
                new PropertyMetadata(
                    new Vector2Double(96.0, 96.0),
                    (DependencyObject s, DependencyPropertyChangedEventArgs e) => ((SolidColorDeviceBitmap)s).ResolutionPropertyChanged(e)));

        /// <summary>
        /// Registered read-only with a coercion callback that ignores the base value and recomputes
        /// from PixelSize and Resolution. The key stays private, so outside code can read Size but
        /// not set it.
        /// </summary>
        private static readonly DependencyPropertyKey SizePropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(Size),
                typeof(SizeDouble),
                typeof(SolidColorDeviceBitmap),
                new PropertyMetadata(
                    SizeDouble.BoxedZero,
                    null,
                    (DependencyObject dO, object bV) => ((SolidColorDeviceBitmap)dO).CoerceSizeProperty(bV)));

        public static readonly DependencyProperty SizeProperty = SizePropertyKey.DependencyProperty;

        /// <summary>
        /// Defaults to DXGI_FORMAT_B8G8R8A8_UNORM, which pairs with the premultiplied alpha default
        /// below to form the pixel format at creation time.
        /// </summary>
        public static readonly DependencyProperty DxgiFormatProperty =
            DependencyProperty.Register(
                nameof(DxgiFormat),
                typeof(DxgiFormat),
                typeof(SolidColorDeviceBitmap),
                new PropertyMetadata(EnumUtil.GetBoxed(DxgiFormat.DXGI_FORMAT_B8G8R8A8_UNORM)));

        public static readonly DependencyProperty AlphaModeProperty =
            DependencyProperty.Register(
                nameof(AlphaMode),
                typeof(AlphaMode),
                typeof(SolidColorDeviceBitmap),
                new PropertyMetadata(EnumUtil.GetBoxed(AlphaMode.Premultiplied)));

        public SolidColorDeviceBitmap()
        {
            // Size is registered with a zero default. Without this call it would read 0x0, instead
            // of the 1x1 that the default pixel size and 96 DPI give.
            CoerceValue(SizeProperty);
        }

        public SolidColorDeviceBitmap(ColorRgba128Float color)
        {
            this.Color = color;
            // The same coercion as the default constructor, run after the color is set; the next
            // constructor does likewise after setting the format.
            CoerceValue(SizeProperty);
        }

        public SolidColorDeviceBitmap(ColorRgba128Float color, DxgiFormat dxgiFormat)
        {
            this.Color = color;
            this.DxgiFormat = dxgiFormat;
            CoerceValue(SizeProperty);
        }

        protected override Freezable CreateInstanceCore() => new SolidColorDeviceBitmap();

        public ColorRgba128Float Color
        {
            get => (ColorRgba128Float)GetValue(ColorProperty).NotNull();
            set => SetValue(ColorProperty, value);
        }

        public SizeInt32 PixelSize
        {
            get => (SizeInt32)GetValue(PixelSizeProperty).NotNull();
            set => SetValue(PixelSizeProperty, value);
        }

        private void PixelSizePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            CoerceValue(SizeProperty);
        }

        public Vector2Double Resolution
        {
            get => (Vector2Double)GetValue(ResolutionProperty).NotNull();
            set => SetValue(ResolutionProperty, value);
        }

        private void ResolutionPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            CoerceValue(SizeProperty);
        }

        public SizeDouble Size => (SizeDouble)GetValue(SizeProperty).NotNull();

        /// <summary>
        /// Size = pixels * 96 / resolution; for example 10x20 pixels at 192 DPI gives 5x10, and at
        /// the default 96 DPI it equals the pixel size.
        /// </summary>
        private object CoerceSizeProperty(object baseValue)
        {
            // This is double arithmetic, so a zero resolution component yields infinity for a
            // nonzero pixel dimension, or NaN when that dimension is also zero.
            SizeInt32 pixelSize = PixelSize;
            Vector2Double resolution = Resolution;
            SizeDouble newSize = new SizeDouble(
                pixelSize.Width * 96.0 / resolution.X,
                pixelSize.Height * 96.0 / resolution.Y
            );

            return newSize;
        }

        public DxgiFormat DxgiFormat
        {
            get => (DxgiFormat)GetValue(DxgiFormatProperty).NotNull();
            set => SetValue(DxgiFormatProperty, EnumUtil.GetBoxed(value));
        }

        public AlphaMode AlphaMode
        {
            get => (AlphaMode)GetValue(AlphaModeProperty).NotNull();
            set => SetValue(AlphaModeProperty, EnumUtil.GetBoxed(value));
        }

        protected override IDeviceImage CreateDirect2DResource(IServiceProvider services)
        {
            IDeviceContext deviceContext = services.GetRequiredService<IDeviceContext>();
            return CreateDirect2DResource(deviceContext);
        }

        internal IDeviceBitmap CreateDirect2DResource(IDeviceContext deviceContext)
        {
            // ReadPreamble is the Freezable read-access check. All values are then copied into
            // locals, and the static overload works only on those copies.
            ReadPreamble();
            ColorRgba128Float color = Color;
            var pixelSize = PixelSize;
            var size = Size;
            DxgiFormat dxgiFormat = DxgiFormat;
            AlphaMode alphaMode = AlphaMode;

            return CreateDirect2DResource(deviceContext, color, pixelSize, size, dxgiFormat, alphaMode);
        }

        private static IDeviceBitmap CreateDirect2DResource(
            IDeviceContext deviceContext,
            ColorRgba128Float color,
            SizeInt32 pixelSize,
            SizeDouble size,
            DxgiFormat dxgiFormat,
            AlphaMode alphaMode)
        {
            return CreateBitmapViaBitmapSource(
                deviceContext,
                color,
                pixelSize,
                size,
                dxgiFormat,
                alphaMode);
        }

        private static IDeviceBitmap CreateBitmapViaBitmapSource(
            IDeviceContext deviceContext,
            ColorRgba128Float color,
            SizeInt32 pixelSize,
            SizeDouble size,
            DxgiFormat dxgiFormat,
            AlphaMode alphaMode)
        {
            // The trace event is disposed when the method returns, so it spans both bitmap-source
            // steps and the device upload.
            using var mainEvent = Systrace.BeginEvent("CreateBitmapViaBitmapSource");

            // CreateSolidColorBitmap takes a premultiplied color, so for example (1, 0, 0, 0.5)
            // becomes (0.5, 0, 0, 0.5) here.
            ColorPrgba128Float colorPremultFirst = color.ToPremultiplied();
            // The target pixel format comes from the requested DXGI format and alpha mode, and it
            // is passed by ref to the color transformer.
            PixelFormat pixelFormat = new DevicePixelFormat(dxgiFormat, alphaMode).GetPixelFormat();

            using var solidColorBitmapSource = ImagingFactory.Instance.CreateSolidColorBitmap(pixelSize, colorPremultFirst);
            // Source and destination profiles are both scRGB, so this step converts to the target
            // pixel format rather than to another color space.
            using var colorTransformedBitmapSource = solidColorBitmapSource.CreateColorTransformer(
                ColorProfiles.ScRgb,
                ColorProfiles.ScRgb,
                ref pixelFormat);

            // The device bitmap is created while both bitmap sources are still alive; their using
            // declarations dispose them only when the method exits.
            IDeviceBitmap deviceBitmap = deviceContext.CreateBitmap(colorTransformedBitmapSource);

            return deviceBitmap;
        }

        protected override bool CanUpdateDirect2DResource(IDeviceImage resource, long oldVersion)
        {
            // Always false, for any resource and any version.
            return false;
        }

        protected override void UpdateDirect2DResource(
            IServiceProvider services,
            IDeviceImage resource,
            long oldVersion)
        {
            // Paired with CanUpdateDirect2DResource returning false; any call here throws
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }

    internal static class SolidColorDeviceBitmapCache
    {
        /// <summary>
        /// Unlike SolidColorBrushCache, this cache uses the color exactly as given, with no 1/255
        /// snapping, and returns instances without freezing them.
        /// </summary>
        private sealed class CacheImpl : DependencyResourceCache<(ColorRgba128Float color, DxgiFormat dxgiFormat), SolidColorDeviceBitmap>
        {
            protected override SolidColorDeviceBitmap OnCreate((ColorRgba128Float color, DxgiFormat dxgiFormat) key)
            {
                // Uses the color-and-format constructor, so pixel size, resolution and alpha mode
                // keep their defaults of 1x1, 96 DPI and premultiplied.
                var sc = new SolidColorDeviceBitmap(key.color, key.dxgiFormat);
                return sc;
            }
        }

        private static readonly CacheImpl cache = new CacheImpl();
        
        public static SolidColorDeviceBitmap Get(float r, float g, float b, float a, DxgiFormat dxgiFormat)
        {
            return Get(new ColorRgba128Float(r, g, b, a), dxgiFormat);
        }

        public static SolidColorDeviceBitmap Get(ColorRgba128Float color, DxgiFormat dxgiFormat)
        {
            return cache.Get((color, dxgiFormat));
        }
    }
}
