/*
 * Classifies a color profile's color space as RGB, CMYK or anything else.
 */
namespace PaintDotNet.Imaging
{
    internal enum ColorProfileColorSpace
    {
        Other = 0,
        Rgb = 1,
        Cmyk = 2,
    }
}
