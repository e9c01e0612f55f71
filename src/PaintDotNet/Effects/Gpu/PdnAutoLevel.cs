/*
 * Sets a GPU levels effect up for automatic levels: histogram percentiles give the black and white
 * points, the mean color gives the midpoint, and the derived parameters are copied onto the
 * effect's properties.
 */
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Gpu
{
    public static class PdnAutoLevel
    {

        public static void SetEffectProperties(
            PdnLevelsEffect levelsEffect,
            IHistogramData histogram,
            float blackPointPercentile = 0.005f,
            float whitePointPercentile = 0.995f)
        {
            // Null arguments are rejected before the histogram is read or any property is written.
            Validate.Begin().IsNotNull(levelsEffect).IsNotNull(histogram).Check();

            // The default percentiles leave the darkest and brightest 0.5% outside the range.
            ColorRgba128Float blackPoint = histogram.GetPercentileColor(blackPointPercentile);
            ColorRgba128Float midPoint = histogram.MeanColor;
            ColorRgba128Float whitePoint = histogram.GetPercentileColor(whitePointPercentile);

            // Only the RGB parts are passed, so alpha plays no part in the levels.
            var autoLevels = LevelsParameters.CreateAutoLevel(
                blackPoint.Rgb,
                midPoint.Rgb,
                whitePoint.Rgb);

            var props = levelsEffect.Properties;
            props.InputBlackPoint.SetValue(autoLevels.InputBlackPoint);
            props.InputWhitePoint.SetValue(autoLevels.InputWhitePoint);
            props.Gamma.SetValue(autoLevels.Gamma);
            props.OutputBlackPoint.SetValue(autoLevels.OutputBlackPoint);
            props.OutputWhitePoint.SetValue(autoLevels.OutputWhitePoint);
        }

    }
}
