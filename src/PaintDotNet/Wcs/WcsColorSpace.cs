/*
 * Color-space codes as an int enum; RGB and CMYK are alias names that share the values of Rgb and
 * Cmyk, so either name compares equal.
 */
namespace PaintDotNet.Wcs
{
    internal enum WcsColorSpace
    {
        Xyz = 1482250784,
        Lab = 1281450528,
        Luv = 1282766368,
        YCbCr = 1497588338,
        Yxy = 1501067552,
        Rgb = 1380401696,
        Grayscale = 1196573017,
        Hsv = 1213421088,
        Hls = 1212961568,
        Cmyk = 1129142603,
        Cmy = 1129142560,
        /// <summary>
        /// Each later GenericNChannel value is 16777216 higher than the one before; for example,
        /// 860048466 minus 843271250.
        /// </summary>
        Generic2Channel = 843271250,
        Generic3Channel = 860048466,
        Generic4Channel = 876825682,
        Generic5Channel = 893602898,
        Generic6Channel = 910380114,
        Generic7Channel = 927157330,
        Generic8Channel = 943934546,
        // Older names, as ColorProfile uses them.
        RGB = Rgb,
        CMYK = Cmyk,
    }
}
