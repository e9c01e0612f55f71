using PaintDotNet.Imaging;
using PaintDotNet.Imaging.ColorAlgorithms;

namespace PaintDotNet.Tools.Gradient;

internal static class GradientBlenders
{
    /// <summary>
    /// From the start colour (position 0) to the end colour (position 1). Between the ends each
    /// pixel is dithered by a value drawn from its ID and the gradient's seed; the ends are exact.
    /// </summary>
    internal sealed class ColorBgra32Blender(ColorBgra32 startColor, ColorBgra32 endColor, uint ditherSeed)
        : GradientBlender<ColorBgra32>
    {
        public override ColorBgra32 GetGradientValue(float lerp, uint pixelId)
        {
            float dither = 0.5f;
            if (ShouldDither(lerp))
            {
                dither = (XorShift(pixelId ^ ditherSeed) & 0xFFFF) / 65536.0f;
            }

            return ColorLerp.Lerp(startColor, endColor, lerp, dither);
        }
    }
}
