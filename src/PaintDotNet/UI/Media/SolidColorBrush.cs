/*
 * A freezable solid-color brush that builds its Direct2D device brush from the current Color and
 * the base Brush's brush properties, plus a static cache of shared, frozen brushes. After the
 * brush changes, the existing device brush is updated in place, and only its color is rewritten.
 * The cache snaps every channel and the opacity to multiples of 1/255 before lookup. Requests that
 * land on the same byte values therefore share one brush instance.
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

namespace PaintDotNet.UI.Media
{
    internal sealed class SolidColorBrush : Brush, IResourceProvider<ISolidColorBrush>
    {
        /// <summary>
        /// Defaults to transparent, so a brush from the parameterless constructor stays transparent
        /// until Color is set.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register(
                nameof(Color),
                typeof(ColorRgba128Float),
                typeof(SolidColorBrush),
                new PropertyMetadata(ColorRgba128Float.Transparent));

        public SolidColorBrush()
            : base()
        {
        }

        public SolidColorBrush(ColorRgba128Float color)
            : base()
        {
            Color = color;
        }

        public SolidColorBrush(ColorRgba128Float color, double opacity)
            : this(color)
        {
            Opacity = opacity;
        }

        protected override Freezable CreateInstanceCore() => new SolidColorBrush();

        protected override IDeviceBrush CreateDirect2DResource(IServiceProvider services)
        {
            IDeviceContext deviceContext = services.GetRequiredService<IDeviceContext>();
            ColorRgba128Float color = Color;
            BrushProperties? brushProperties = GetDirect2DBrushProperties();

            return deviceContext.CreateSolidColorBrush(color, brushProperties);
        }

        /// <summary>
        /// Reports every existing device brush as updatable, whatever oldVersion is.
        /// </summary>
        protected override bool CanUpdateDirect2DResource(IDeviceBrush resource, long oldVersion) => true;

        protected override void UpdateDirect2DResource(
            IServiceProvider services,
            IDeviceBrush resource)
        {
            // The cast relies on the resource having come from CreateDirect2DResource above, which
            // creates it with CreateSolidColorBrush.
            ISolidColorBrush solidColorBrush = (ISolidColorBrush)resource;

            // Only the color is synchronized here, and the write is skipped when the device brush
            // already holds the same value.
            if (solidColorBrush.Color != Color)
            {
                solidColorBrush.Color = Color;
            }
        }

        public ColorRgba128Float Color
        {
            get => (ColorRgba128Float)GetValue(ColorProperty).NotNull();
            set => SetValue(ColorProperty, value);
        }
    }

    internal static class SolidColorBrushCache
    {
        private sealed class CacheImpl : DependencyResourceCache<(ColorRgba128Float color, double opacity), SolidColorBrush>
        {
            protected override SolidColorBrush OnCreate((ColorRgba128Float color, double opacity) key)
            {
                var sc = new SolidColorBrush(key.color, key.opacity);
                // The brush is frozen before caching because the same instance is handed to every
                // caller with this key, and a frozen Freezable rejects property changes.
                sc = sc.EnsureFrozen();
                return sc;
            }
        }

        private static readonly CacheImpl cache = new CacheImpl();
        
        public static SolidColorBrush Get(float r, float g, float b, float a)
        {
            return Get(new ColorRgba128Float(r, g, b, a));
        }

        public static SolidColorBrush Get(float r, float g, float b, float a, double opacity)
        {
            return Get(new ColorRgba128Float(r, g, b, a), opacity);
        }

        public static SolidColorBrush Get(ColorRgba128Float color)
        {
            // Full opacity is the default for the overloads that take no opacity.
            return Get(color, 1.0);   
        }
        
        public static SolidColorBrush Get(ColorRgba128Float color, double opacity)
        {
            float r = Reduce(color.R);
            float g = Reduce(color.G);
            float b = Reduce(color.B);
            float a = Reduce(color.A);
            ColorRgba128Float reducedColor = new ColorRgba128Float(r, g, b, a);

            // Opacity is narrowed to float and snapped the same way as the channels; for example,
            // 1.0 becomes 255 and then 1.0 again.
            float reducedOpacity = Reduce((float)opacity);

            return cache.Get((reducedColor, reducedOpacity));
        }

        private static float Reduce(float x)
        {
            // Multiplies by 255, passes the product through DoubleUtil.ClampToByte and divides by
            // 255 again, so the key value lies on the 1/255 grid. For example, 1.0 gives 255 and
            // returns 1.0.
            return ((float)(DoubleUtil.ClampToByte(x * 255.0) / 255.0));
        }
    }
}
