/*
 * Wraps an optional color profile as a freezable color context and builds a Direct2D color context
 * from it on demand. Setting the profile also stores a reference taken on it in a private field.
 * Because in-place updates are refused, any Direct2D resource comes only from the creation path.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal sealed class ColorProfileColorContext : DeviceColorContext
    {
        public ColorProfileColorContext()
        {
        }

        public ColorProfileColorContext(IColorProfile colorProfile)
        {
            ColorProfile = colorProfile;
        }

        /// <summary>
        /// Freezable clones start from this empty instance.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ColorProfileColorContext();
        }

        public IColorProfile ColorProfile
        {
            get => (IColorProfile)GetValue(ColorProfileProperty);
            set => SetValue(ColorProfileProperty, value);
        }

        public static readonly DependencyProperty ColorProfileProperty =
            DependencyProperty.Register(
                nameof(ColorProfile),
                typeof(IColorProfile),
                typeof(ColorProfileColorContext),
                new(null, (s, e) => ((ColorProfileColorContext)s).ColorProfilePropertyChanged(e)));

        private IColorProfile? colorProfileRef;
        private void ColorProfilePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Takes a fresh reference on the incoming profile and hands it to ReplaceRef together
            // with the one held; a null profile passes null.
            colorProfileRef = this.colorProfileRef.ReplaceRef(((IColorProfile?)e.NewValue)?.CreateRef());
        }

        protected override IDeviceColorContext CreateDirect2DResource(IServiceProvider services)
        {
            var device = services.GetService<IDeviceContext>().NotNull();

            // The fallback order is the profile's context, then the device's own, then sRGB; with
            // no profile set, the device's context is tried first.
            return
                ColorProfile?.CreateDeviceColorContext(device) ??
                device.GetColorContext() ??
                device.CreateColorContext(DeviceColorSpace.sRgb);
        }

        /// <summary>
        /// Returning false means the resource is not patched in place, so the method below is not
        /// the expected path.
        /// </summary>
        protected override bool CanUpdateDirect2DResource(IDeviceColorContext resource, long oldVersion)
        {
            return false;
        }

        protected override void UpdateDirect2DResource(IServiceProvider services, IDeviceColorContext resource, long oldVersion)
        {
            throw new NotSupportedException();
        }
    }
}
