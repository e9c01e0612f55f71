using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// The five points of a levels adjustment, per colour channel: the input range
    /// [InputBlackPoint, InputWhitePoint] is stretched to 0..1, bent by Gamma (values above 1
    /// brighten the midtones: v^(1/gamma)), then mapped onto [OutputBlackPoint, OutputWhitePoint].
    /// </summary>
    public sealed class LevelsParameters
    {
        public ColorRgb96Float InputBlackPoint { get; }

        public ColorRgb96Float InputWhitePoint { get; }

        public ColorRgb96Float Gamma { get; }

        public ColorRgb96Float OutputBlackPoint { get; }

        public ColorRgb96Float OutputWhitePoint { get; }

        public LevelsParameters(
            ColorRgb96Float inputBlackPoint,
            ColorRgb96Float inputWhitePoint,
            ColorRgb96Float gamma,
            ColorRgb96Float outputBlackPoint,
            ColorRgb96Float outputWhitePoint)
        {
            InputBlackPoint = inputBlackPoint;
            InputWhitePoint = inputWhitePoint;
            Gamma = gamma;
            OutputBlackPoint = outputBlackPoint;
            OutputWhitePoint = outputWhitePoint;
        }

        /// <summary>
        /// Levels that stretch black..white to the full output range, with each channel's gamma
        /// chosen so the mid colour lands on the middle of the output (0.5).
        /// </summary>
        public static LevelsParameters CreateAutoLevel(ColorRgb96Float black, ColorRgb96Float mid, ColorRgb96Float white)
        {
            ColorRgb96Float gamma = new ColorRgb96Float(
                GetAutoGamma(black.R, mid.R, white.R),
                GetAutoGamma(black.G, mid.G, white.G),
                GetAutoGamma(black.B, mid.B, white.B));

            return new LevelsParameters(
                black,
                white,
                gamma,
                new ColorRgb96Float(0, 0, 0),
                new ColorRgb96Float(1, 1, 1));
        }

        private static float GetAutoGamma(float black, float mid, float white)
        {
            float range = white - black;
            if (!(range > 0))
            {
                return 1.0f;
            }

            // (mid - black) / range raised to 1/gamma must give 0.5.
            double v = (mid - black) / range;
            if (!(v > 0) || !(v < 1))
            {
                return 1.0f;
            }

            double gamma = Math.Log(v) / Math.Log(0.5);
            return (float)Math.Clamp(gamma, 0.1, 10.0);
        }

        /// <summary>
        /// Applies the levels to one channel value.
        /// </summary>
        public static float Apply(float value, float inputBlack, float inputWhite, float gamma, float outputBlack, float outputWhite)
        {
            float range = inputWhite - inputBlack;
            float v = (range != 0) ? (value - inputBlack) / range : (value >= inputWhite ? 1.0f : 0.0f);
            v = Math.Clamp(v, 0.0f, 1.0f);
            if (gamma > 0 && gamma != 1.0f)
            {
                v = MathF.Pow(v, 1.0f / gamma);
            }

            return outputBlack + (v * (outputWhite - outputBlack));
        }

        public ColorRgb96Float Apply(ColorRgb96Float color)
        {
            return new ColorRgb96Float(
                Apply(color.R, InputBlackPoint.R, InputWhitePoint.R, Gamma.R, OutputBlackPoint.R, OutputWhitePoint.R),
                Apply(color.G, InputBlackPoint.G, InputWhitePoint.G, Gamma.G, OutputBlackPoint.G, OutputWhitePoint.G),
                Apply(color.B, InputBlackPoint.B, InputWhitePoint.B, Gamma.B, OutputBlackPoint.B, OutputWhitePoint.B));
        }

        /// <summary>
        /// Samples the levels curve at count evenly spaced inputs from 0 to 1 (entry i is for
        /// input i / (count - 1)), for a table transfer.
        /// </summary>
        public IReadOnlyList<ColorRgb96Float> CreateLookupTable(int count)
        {
            ArgumentOutOfRangeException.ThrowIfLessThan(count, 2);

            ColorRgb96Float[] table = new ColorRgb96Float[count];
            for (int i = 0; i < count; ++i)
            {
                float x = (float)i / (count - 1);
                table[i] = Apply(new ColorRgb96Float(x, x, x));
            }

            return table;
        }
    }
}
