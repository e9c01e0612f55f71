using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Tools.Text;

/// <summary>
/// The slow pulse of the text tool's move handle: over one period its opacity falls from 1 to
/// <see cref="MinOpacity"/> and back along a cosine, so a storyboard that repeats it runs without
/// a jump. It starts and ends at 1 whatever the variable's value was (the layer sets 1 first).
/// </summary>
internal sealed class MoveHandleOpacityInterpolator
    : RefTrackedObject,
      IAnimationInterpolator
{
    public const double MinOpacity = 0.5;

    private AnimationSeconds duration;

    public MoveHandleOpacityInterpolator(double periodSeconds)
    {
        if (!(periodSeconds > 0))
        {
            throw new ArgumentOutOfRangeException(nameof(periodSeconds));
        }

        this.duration = periodSeconds;
    }

    public void SetInitialValueAndVelocity(double initialValue, double initialVelocity)
    {
    }

    public AnimationSeconds Duration
    {
        get => this.duration;
        set => this.duration = value;
    }

    public double FinalValue => 1.0;

    public double InterpolateValue(AnimationSeconds offset)
    {
        double phase = GetPhase(offset);
        return MinOpacity + ((1.0 - MinOpacity) * (1.0 + Math.Cos(phase)) / 2.0);
    }

    public double InterpolateVelocity(AnimationSeconds offset)
    {
        double period = this.duration.Seconds;
        return -(1.0 - MinOpacity) * Math.PI / period * Math.Sin(GetPhase(offset));
    }

    /// <summary>
    /// The angle of the cosine at the offset: 0 at the start, 2π at the end of the period.
    /// </summary>
    private double GetPhase(AnimationSeconds offset)
    {
        double period = this.duration.Seconds;
        double t = Math.Clamp(offset.Seconds, 0.0, period);
        return 2.0 * Math.PI * t / period;
    }

    public AnimationDependencies InitialValueDependencies => AnimationDependencies.None;

    public AnimationDependencies InitialVelocityDependencies => AnimationDependencies.None;

    public AnimationDependencies DurationDependencies => AnimationDependencies.IntermediateValues | AnimationDependencies.Duration;
}
