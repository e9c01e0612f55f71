/*
 * Holds a property-bag key named ImageQuality whose values are floats.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    public static class WmpEncoderOptions
    {
        public static PropertyBagKey<float> ImageQuality { get; } = PropertyBagKey.Create<float, float>(
            nameof(ImageQuality));
    }
}
