/*
 * Produces a device color context for one color space, defaulting to sRGB. The context is created
 * from the device context on demand and is never updated in place. CanUpdateDirect2DResource
 * returns false, so the update method is not expected to run and throws if it does.
 */
using PaintDotNet.Direct2D1;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal sealed class ColorSpaceColorContext
        : DeviceColorContext
    {
        public ColorSpaceColorContext()
        {
        }

        public ColorSpaceColorContext(DeviceColorSpace colorSpace)
        {
            ColorSpace = colorSpace;
        }

        protected override Freezable CreateInstanceCore() => new ColorSpaceColorContext();

        public DeviceColorSpace ColorSpace
        {
            get => (DeviceColorSpace)GetValue(ColorSpaceProperty).NotNull();
            set => SetValue(ColorSpaceProperty, value.GetBoxed());
        }

        public static readonly DependencyProperty ColorSpaceProperty =
            DependencyProperty.Register(
                nameof(ColorSpace),
                typeof(DeviceColorSpace),
                typeof(ColorSpaceColorContext),
                new PropertyMetadata(DeviceColorSpace.SRgb.GetBoxed(), null, null),
                ValidateColorSpaceProperty);

        /// <summary>
        /// Any value that is not a DeviceColorSpace fails validation, and so does the enum's
        /// default value, so ColorSpace can never be set to the default.
        /// </summary>
        private static bool ValidateColorSpaceProperty(object value)
        {
            var enumValue = value is DeviceColorSpace deviceColorSpace
                ? deviceColorSpace
                : default;

            return enumValue != default;
        }

        protected override IDeviceColorContext CreateDirect2DResource(IServiceProvider services)
        {
            var deviceContext = services.GetRequiredService<IDeviceContext>();

            var colorSpace = ColorSpace;
            var deviceColorContext = deviceContext.CreateColorContext(colorSpace);

            return deviceColorContext;
        }

        /// <summary>
        /// Returning false means an existing context is never reused for a changed ColorSpace; a
        /// fresh one has to come from CreateDirect2DResource.
        /// </summary>
        protected override bool CanUpdateDirect2DResource(IDeviceColorContext resource, long oldVersion) => false;

        protected override void UpdateDirect2DResource(IServiceProvider services, IDeviceColorContext resource, long oldVersion) => throw new NotSupportedException();
    }
}
