using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using System;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Extension methods for <see cref="ManagedColor"/>.
    /// </summary>
    public static class ManagedColorExtensions
    {
        /// <summary>
        /// Gets a color as a <see cref="ColorBgra32"/>.
        /// </summary>
        public static ColorBgra32 GetBgra32(this ManagedColor color, IColorContext dstColorContext)
        {
            Validate.IsNotNull(color);
            // Rounds to the nearest value, with midpoints going away from zero; for example 127.5
            // becomes 128 rather than being truncated.
            return ColorBgra32.Round(color.Get(dstColorContext), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Gets a color as a non-premultiplied SRGB color value.
        /// </summary>
        public static SrgbColorA GetSrgb(this ManagedColor color)
        {
            Validate.IsNotNull(color);
            return (SrgbColorA)color.Get(ColorContexts.Srgb);
        }

        /// <summary>
        /// Gets the color value and converts it to the color space and context provided, accoring to Direct2D's color matching semantics.
        /// </summary>
        public static ColorRgba128Float Get(this ManagedColor color, IDeviceColorContext dstColorContext)
        {
            Validate.Begin()
                .IsNotNull(color)
                .IsNotNull(dstColorContext)
                .Check();

            // The device context is converted to a plain colour context, which is disposed once
            // the lookup is done.
            using var srcColorContext = dstColorContext.ToColorContext();
            return color.Get(srcColorContext);
        }

        /// <summary>
        /// Gets the color value and converts it to the color space and context provided, accoring to Direct2D's color matching semantics.
        /// </summary>
        public static ColorRgba128Float Get(this ManagedColor color, IDeviceContext deviceContext)
        {
            Validate.Begin()
                .IsNotNull(color)
                .IsNotNull(deviceContext)
                .Check();

            using var dstColorContext = deviceContext.GetColorContext();
            // When the device context has no colour context, GetColorImpl(null) supplies the
            // colour without profile conversion.
            var colorValue = dstColorContext is not null
                ? color.Get(dstColorContext)
                : color.GetColorImpl(null);

            return colorValue;
        }
    }
}
