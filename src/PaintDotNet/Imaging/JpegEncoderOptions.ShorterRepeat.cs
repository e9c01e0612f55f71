/*
 * Property-bag keys for JPEG encoding: a float image quality and the YCrCb chroma subsampling
 * choice.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal static class JpegEncoderOptions
    {
        public static readonly PropertyBagKey<float> ImageQuality = PropertyBagKey.Create<float, float>(nameof(ImageQuality));
        /// <summary>
        /// The subsampling enum key is created with byte as its second type argument, unlike the
        /// float quality key.
        /// </summary>
        public static readonly PropertyBagKey<JpegYCrCbSubsamplingOption> JpegYCrCbSubsampling = PropertyBagKey.Create<JpegYCrCbSubsamplingOption, byte>(nameof(JpegYCrCbSubsampling));
    }
}
