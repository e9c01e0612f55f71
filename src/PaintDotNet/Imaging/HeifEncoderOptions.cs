/*
 * Property-bag key holding the HEIF encoder's float image quality.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal static class HeifEncoderOptions
    {
        public static readonly PropertyBagKey<float> ImageQuality = PropertyBagKey.Create<float, float>(nameof(ImageQuality));
    }
}
