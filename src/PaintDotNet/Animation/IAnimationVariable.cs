/*
 * An animated value, readable as a double or as an int in current, previous and final forms.
 * Bounds, a rounding mode and change handlers for either form are set on it. GetCurrentStoryboard
 * returns the storyboard that drives it.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation;

// Members as forwarded by AnimationVariableProxy.cs.
public interface IAnimationVariable
    : IObjectRef
{
    int FinalIntegerValue { get; }

    double FinalValue { get; }

    int IntegerValue { get; }

    int PreviousIntegerValue { get; }

    double PreviousValue { get; }

    double Value { get; }

    IAnimationStoryboard GetCurrentStoryboard();

    void SetLowerBound(double bound);

    internal void SetRoundingMode(AnimationRoundingMode mode);

    void SetUpperBound(double bound);

    void SetVariableChangeHandler(IAnimationVariableChangeHandler handler);

    void SetVariableIntegerChangeHandler(IAnimationVariableIntegerChangeHandler handler);
}
