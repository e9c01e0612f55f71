/*
 * Wraps a device bitmap as a brush whose tiling in each direction and sampling filter are
 * dependency properties. CreateDirect2DResource resolves the bitmap through the resource cache and
 * builds a Direct2D bitmap brush with the base class's opacity and transform.
 * CanUpdateDirect2DResource always returns true, so an existing brush is patched in place by
 * UpdateDirect2DResource rather than rebuilt. That method copies only the modes that differ and
 * replaces the bitmap only when the one on the brush is missing or differs from the cached one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal sealed class BitmapBrush
        : Brush,
          IResourceProvider<IBitmapBrush>
    {
        public BitmapBrush()
        {
        }

        public BitmapBrush(DeviceBitmap bitmap)
        {
            Bitmap = bitmap;
        }

        protected override Freezable CreateInstanceCore() => base.CreateInstanceCore();

        /// <summary>
        /// May be null; both the create and update paths then substitute DeviceBitmap.Empty, so a
        /// brush is still produced.
        /// </summary>
        public DeviceBitmap Bitmap
        {
            get => (DeviceBitmap)GetValue(BitmapProperty);
            set => SetValue(BitmapProperty, value);
        }

        public static readonly DependencyProperty BitmapProperty =
            DependencyProperty.Register(
                nameof(Bitmap),
                typeof(DeviceBitmap),
                typeof(BitmapBrush),
                new PropertyMetadata());

        /// <summary>
        /// Both extend modes default to Wrap, so the bitmap tiles unless told otherwise; the setter
        /// stores the value boxed through GetBoxed.
        /// </summary>
        public ExtendMode ExtendModeX
        {
            get => (ExtendMode)GetValue(ExtendModeXProperty).NotNull();
            set => SetValue(ExtendModeXProperty, value.GetBoxed());
        }

        public static readonly DependencyProperty ExtendModeXProperty =
            DependencyProperty.Register(
                nameof(ExtendModeX),
                typeof(ExtendMode),
                typeof(BitmapBrush),
                new PropertyMetadata(ExtendMode.Wrap.GetBoxed()));

        public ExtendMode ExtendModeY
        {
            get => (ExtendMode)GetValue(ExtendModeYProperty).NotNull();
            set => SetValue(ExtendModeYProperty, value.GetBoxed());
        }

        public static readonly DependencyProperty ExtendModeYProperty =
            DependencyProperty.Register(
                nameof(ExtendModeY),
                typeof(ExtendMode),
                typeof(BitmapBrush),
                new PropertyMetadata(ExtendMode.Wrap.GetBoxed()));

        /// <summary>
        /// Defaults to Linear, which is the sampling used when the bitmap is scaled or transformed.
        /// </summary>
        public InterpolationMode InterpolationMode
        {
            get => (InterpolationMode)GetValue(InterpolationModeProperty).NotNull();
            set => SetValue(InterpolationModeProperty, value.GetBoxed());
        }

        public static readonly DependencyProperty InterpolationModeProperty =
            DependencyProperty.Register(
                nameof(InterpolationMode),
                typeof(InterpolationMode),
                typeof(BitmapBrush),
                new PropertyMetadata(InterpolationMode.Linear.GetBoxed()));

        protected override IDeviceBrush CreateDirect2DResource(IServiceProvider services)
        {
            var deviceContext = services.GetRequiredService<IDeviceContext>();
            var resourceCache = services.GetRequiredService<IResourceCache>();

            var deviceBitmap = Bitmap ?? DeviceBitmap.Empty;
            // The cache returns the device bitmap for this DeviceBitmap and creates it if needed,
            // so brushes over the same bitmap can share one device object.
            var deviceBitmap2 = resourceCache.GetCachedOrCreateResource<IDeviceBitmap>(deviceBitmap);
            var resource = deviceContext.CreateBitmapBrush(
                deviceBitmap2,
                new BitmapBrushProperties(ExtendModeX, ExtendModeY, InterpolationMode),
                GetDirect2DBrushProperties());
            return resource;
        }

        protected override bool CanUpdateDirect2DResource(IDeviceBrush resource, long oldVersion)
        {
            return true;
        }

        protected override void UpdateDirect2DResource(IServiceProvider services, IDeviceBrush resource)
        {
            var resourceCache = services.GetRequiredService<IResourceCache>();
            var bitmapBrush = (Direct2D1.IBitmapBrush)resource;

            // Each mode is compared before it is assigned, so an unchanged property is not written
            // to the device brush again.
            if (bitmapBrush.ExtendModeX != ExtendModeX)
            {
                bitmapBrush.ExtendModeX = ExtendModeX;
            }

            if (bitmapBrush.ExtendModeY != ExtendModeY)
            {
                bitmapBrush.ExtendModeY = ExtendModeY;
            }

            if (bitmapBrush.InterpolationMode != InterpolationMode)
            {
                bitmapBrush.InterpolationMode = InterpolationMode;
            }

            var deviceBitmap = Bitmap ?? DeviceBitmap.Empty;
            var bitmapLink = resourceCache.GetCachedOrCreateResource<IDeviceBitmap>(deviceBitmap);

            // The reference returned by GetBitmap is released by the using block. It can be null,
            // and SetBitmap runs only then or when InnermostRefEquals finds it differs from the
            // cached bitmap.
            using (var bitmap = bitmapBrush.GetBitmap())
            {
                if (bitmap is null || !bitmap.InnermostRefEquals(bitmapLink))
                {
                    bitmapBrush.SetBitmap(bitmapLink);
                }
            }
        }
    }
}
