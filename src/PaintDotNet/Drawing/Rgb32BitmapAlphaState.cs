/*
 * Classifies a 32-bit RGB bitmap's alpha as All255, AllPremultiplied or Other.
 */
namespace PaintDotNet.Drawing
{
    internal enum Rgb32AlphaMixture
    {
        All255,
        AllPremultiplied,
        Other,
    }
}
