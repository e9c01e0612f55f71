using System;
using System.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using SystemColors = PaintDotNet.Imaging.SystemColors;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Specifies a brush which paints an area with a system color.
    /// </summary>
    internal sealed class SystemBrush
        : Brush
    {
        /// <summary>
        /// Identifies the <see cref="SystemColor"/> dependency property.
        /// This field is read-only.
        /// </summary>
        public static readonly DependencyProperty SystemColorProperty =
            DependencyProperty.Register(
                nameof(SystemColor),
                typeof(SystemColor),
                typeof(SystemBrush),
                new PropertyMetadata(SystemColors.Window));

        /// <summary>
        /// Creates a new instance of the <see cref="SystemBrush"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is reserved for use by <see cref="Freezable.CreateInstanceCore"/>
        /// implementations.
        /// </remarks>
        internal SystemBrush()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SystemBrush"/> class.
        /// </summary>
        /// <param name="systemColor">The system color to brush with.</param>
        internal SystemBrush(SystemColor systemColor)
        {
            // Set through the dependency property, so the value can be frozen together with the
            // brush.
            SystemColor = systemColor;
        }

        /// <summary>
        /// If any internally-held system-derived resources exist, they will be invalidated.
        /// </summary>
        internal void Invalidate()
        {
            // Bumping the version marks cached Direct2D brushes as out of date; because
            // CanUpdateDirect2DResource returns true, they are recoloured in place instead of
            // being recreated.
            IncrementVersion();
        }

        protected override Freezable CreateInstanceCore()
        {
            return new SystemBrush();
        }

        protected override IDeviceBrush? CreateDirect2DResource(IServiceProvider services)
        {
            var deviceContext = services.GetRequiredService<IDeviceContext>();
            // The colour is resolved when the brush is created; a later theme change reaches it
            // only through Invalidate and UpdateDirect2DResource.
            return deviceContext.CreateSolidColorBrush((ColorRgba128Float)SystemColor, GetDirect2DBrushProperties());
        }

        protected override bool CanUpdateDirect2DResource(IDeviceBrush resource, long oldVersion)
        {
            return true;
        }

        protected override void UpdateDirect2DResource(IServiceProvider services, IDeviceBrush resource)
        {
            var solidColorBrush = (ISolidColorBrush)resource;
            // Reads SystemColor again so the existing brush picks up the current colour after a
            // user preference change.
            solidColorBrush.Color = (ColorRgba128Float)SystemColor;
        }

        public SystemColor SystemColor
        {
            get
            {
                return (SystemColor)GetValue(SystemColorProperty).NotNull();
            }

            set
            {
                SetValue(SystemColorProperty, value);
            }
        }
    }
}
