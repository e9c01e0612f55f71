/*
 * Wraps a sinusoidal transition that the library builds from a duration, a value range, a period
 * and a slope. The base keeps the period and this class keeps the range and slope. The duration is
 * passed on but not stored.
 */
namespace PaintDotNet.Animation
{
    public sealed class SinusoidalFromRangeAnimationTransition
        : SinusoidalAnimationTransition
    {
        public double MinimumValue { get; private set; }
        public double MaximumValue { get; private set; }
        public AnimationSlope Slope { get; private set; }

        public SinusoidalFromRangeAnimationTransition(AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope)
            : this(AnimationService.Instance, duration, minimumValue, maximumValue, period, slope)
        {
        }

        internal SinusoidalFromRangeAnimationTransition(IAnimationTransitionLibrary factory, AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope)
            : base(factory.CreateSinusoidalTransitionFromRange(duration, minimumValue, maximumValue, period, slope), period)
        {
            // The bounds are stored exactly as given. Nothing here checks that MinimumValue is
            // below MaximumValue before they reach the library.
            this.MinimumValue = minimumValue;
            this.MaximumValue = maximumValue;
            this.Slope = slope;
        }
    }
}
