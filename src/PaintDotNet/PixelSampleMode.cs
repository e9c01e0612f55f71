/*
 * Pixel sampling modes. Each value is the side length of the averaged square, so Average5x5
 * averages 25 pixels and PointSample samples a single pixel.
 */
namespace PaintDotNet;

internal enum PixelSampleMode
{
    PointSample = 1,
    Average3x3 = 3,
    Average5x5 = 5,
    Average11x11 = 11,
    Average31x31 = 31,
    Average51x51 = 51
}
