/*
 * Animated double whose reported value can be snapped toward zero to a whole multiple of an
 * optional granularity. The raw value is stored unchanged, and the final raw value is always
 * reported exactly.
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

    public AnimatedCoarseGrainedDouble(
        double initialValue,
        object? tag,
        double? granularity)
         : base(VariableChangedEvent.None, initialValue, tag)
    {
        // A null granularity turns snapping off, so ConvertFromRaw returns raw values as they are.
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
            // The final value skips snapping so the animation ends exactly on its target; with
            // granularity 1, a target of 2.5 would otherwise read as 2.
            if (rawValue.Equals(RawFinalValue))
            {
                return rawValue;
            }
            else
            {
                // Casting to long truncates toward zero: with g = 0.25, a raw 0.6 gives 2.4, then
                // 2, then 0.5, and -0.6 gives -0.5.
                return ((long)(rawValue / g)) * g;
            }
        }
        else
        {
            return rawValue;
        }
    }

    protected override double ConvertToRaw(double value)
    {
        return value;
    }
}
