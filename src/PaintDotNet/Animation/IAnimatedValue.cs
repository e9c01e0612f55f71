using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;

namespace PaintDotNet.Animation;

/// <summary>
/// A value that can be set at once or animated towards a final value on its dispatcher's thread.
/// The value is held as a double (the raw value); <see cref="IAnimatedValue{T}"/> gives a typed view
/// of it.
/// </summary>
internal interface IAnimatedValue
    : IObjectRef,
      IIsDisposed,
      IDispatcherObject,
      INotifyPropertyChanged
{
    /// <summary>Whether an animation is moving the value now.</summary>
    bool IsAnimating { get; }

    /// <summary>The value the running animation ends at; the value itself when none runs.</summary>
    double RawFinalValue { get; }

    /// <summary>The value before the latest change.</summary>
    double RawPreviousValue { get; }

    /// <summary>The current value. Setting it stops any running animation.</summary>
    double RawValue { get; set; }

    /// <summary>Whatever the owner keeps with the value.</summary>
    object? Tag { get; set; }

    /// <summary>Raised on each change of <see cref="RawValue"/>, with the reason for it.</summary>
    event EventHandler<AnimatedValueChangedEventArgs<double>>? RawValueChanged;

    /// <summary>
    /// Starts an animation of the value: <paramref name="storyboardInitAsync"/> is called with the
    /// storyboard and the animation variable behind the value to schedule its transitions, and
    /// <paramref name="rawFinalValue"/>, where given, is the value the animation ends at.
    /// </summary>
    void AnimateRawValue(Action<IAnimationStoryboard, IAnimationVariable>? storyboardInitAsync, double? rawFinalValue = null);

    /// <summary>Stops a running animation, leaving the value where it is.</summary>
    void StopAnimation();
}

/// <summary>
/// The typed view of an <see cref="IAnimatedValue"/>.
/// </summary>
internal interface IAnimatedValue<T>
    : IAnimatedValue
{
    /// <inheritdoc cref="IAnimatedValue.RawFinalValue"/>
    T FinalValue { get; }

    /// <inheritdoc cref="IAnimatedValue.RawPreviousValue"/>
    T PreviousValue { get; }

    /// <inheritdoc cref="IAnimatedValue.RawValue"/>
    T Value { get; set; }

    /// <summary>Raised when the value changes, unless the old and new values are equal as T.</summary>
    event EventHandler<AnimatedValueChangedEventArgs<T>>? ValueChanged;

    /// <summary>
    /// Animates the value from where it is to <paramref name="finalValue"/> over
    /// <paramref name="duration"/>, along the curve of <paramref name="transitionType"/>.
    /// </summary>
    void AnimateValueTo(T finalValue, AnimationSeconds duration, AnimationTransitionType transitionType = AnimationTransitionType.SmoothStop);
}
