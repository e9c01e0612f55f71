/*
 * Intent codes; the numeric values, not the declaration order, set the mapping.
 */
namespace PaintDotNet.Wcs
{
    internal enum WcsRenderingIntent
    {
        Perceptual = 0,
        Saturation = 2,
        RelativeColorimetric = 1,
        AbsoluteColorimetric = 3
    }
}
