using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// The settings of Curves: the transfer mode and its curves' control points, each curve a list
    /// of points (input level, output level), both 0..255, sorted by input level. Luminosity uses
    /// one curve, <see cref="ControlPoints"/>[0]; RGB uses three, red, green and blue in that order.
    /// The effect maps the points onto 0..1 and interpolates between them.
    /// </summary>
    internal sealed class CurvesGpuEffectToken
        : EffectConfigToken
    {
        public CurveTransferMode ColorTransferMode { get; set; }

        public SortedList<int, int>[] ControlPoints { get; set; }

        /// <summary>
        /// Luminosity, its curve the identity (the points (0, 0) and (255, 255)): the image as it
        /// is.
        /// </summary>
        public CurvesGpuEffectToken()
        {
            this.ColorTransferMode = CurveTransferMode.Luminosity;
            this.ControlPoints = CreateIdentityCurves(GetCurveCount(CurveTransferMode.Luminosity));
        }

        private CurvesGpuEffectToken(CurvesGpuEffectToken copyMe)
            : base(copyMe)
        {
            this.ColorTransferMode = copyMe.ColorTransferMode;
            this.ControlPoints = new SortedList<int, int>[copyMe.ControlPoints.Length];
            for (int i = 0; i < this.ControlPoints.Length; ++i)
            {
                this.ControlPoints[i] = new SortedList<int, int>(copyMe.ControlPoints[i]);
            }
        }

        public override object Clone()
        {
            return new CurvesGpuEffectToken(this);
        }

        /// <summary>
        /// Luminosity has one curve, RGB one per colour channel.
        /// </summary>
        public static int GetCurveCount(CurveTransferMode mode)
        {
            return mode == CurveTransferMode.Rgb ? 3 : 1;
        }

        public static SortedList<int, int>[] CreateIdentityCurves(int count)
        {
            var curves = new SortedList<int, int>[count];
            for (int i = 0; i < count; ++i)
            {
                curves[i] = new SortedList<int, int> { { 0, 0 }, { 255, 255 } };
            }

            return curves;
        }
    }
}
