/*
 * Names whether color values are linear or companded; SRgb and Srgb are both aliases of Companded.
 */
namespace PaintDotNet.Imaging;

internal enum GammaMode
{
    Linear,
    Companded,
    SRgb = Companded,
    Srgb = Companded,
}
