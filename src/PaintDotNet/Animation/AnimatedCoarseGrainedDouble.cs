/*
 * Animated double that can snap intermediate values down to a multiple of an optional granularity
 * while letting the exact final value through, so an animation still lands on its target. Without
 * a granularity, values pass through unchanged, and raw and public values always share one scale.
 */
using System;

namespace PaintDotNet.Animation;

internal sealed class AnimatedCoarseGrainedDouble
    : AnimatedScalar<double>
{
    private readonly double? granularity;

    public AnimatedCoarseGrainedDouble()
        : this(0)
    {
    }

    public AnimatedCoarseGrainedDouble(double initialValue)
        : this(initialValue, null)
    {
    }

    public AnimatedCoarseGrainedDouble(double initialValue, object? tag)
        : this(initialValue, tag, null)
    {
    }

    public AnimatedCoarseGrainedDouble(double initialValue, object? tag, double? granularity)
        : base(VariableChangedEvent.AnimationAndBaseValueChanged, initialValue, tag)
    {
        this.granularity = granularity;
    }

    protected override bool AreValuesEqual(double x, double y)
    {
        return x.Equals(y);
    }

    protected override double ConvertFromRaw(double rawValue)
    {
        if (this.granularity is double g)
        {
            // Without this, a target of 1.7 with granularity 0.5 would settle at 1.5.
            if (rawValue.Equals(this.RawFinalValue))
            {
                return rawValue;
            }
            else
            {
                // The long cast truncates toward zero: with g 0.5, raw 1.7 gives 3 steps, so 1.5,
                // and raw -1.7 gives -1.5.
                return (long)(rawValue / g) * g;
            }
        }
        else
        {
            return rawValue;
        }
    }

    protected override double ConvertToRaw(double value) => value;
}
