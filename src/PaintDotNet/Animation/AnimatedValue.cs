/*
 * Gives a typed view of an animated value whose state lives in the base class as a raw double.
 * Subclasses supply conversion to and from double plus an equality test. Every typed getter,
 * setter and animation call goes through those conversions to the base's raw members. When the
 * base reports a raw change, the override converts both old and new values and, if they differ as
 * T, raises the "Value" property change and then the ValueChanged event.
 */
using System;
using System.ComponentModel;

namespace PaintDotNet.Animation
{
    internal abstract class AnimatedValue<T>
        : AnimatedValue, IAnimatedValue<T>
    {
        protected abstract T ConvertFromRaw(double rawValue);
        protected abstract double ConvertToRaw(T value);
        /// <summary>
        /// Decides whether change notifications fire: two raw values that convert to equal T values
        /// raise nothing.
        /// </summary>
        protected abstract bool AreValuesEqual(T x, T y);

        internal AnimatedValue(AnimatedValue.VariableChangedEvent variableChangedEvent, double initialRawValue, object? tag)
            : base(variableChangedEvent, initialRawValue, tag)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Clearing the event before base disposal releases the subscriber delegates held by
            // this instance.
            ValueChanged = null;
            base.Dispose(disposing);
        }

        public T Value
        {
            get
            {
                double raw = RawValue;
                return ConvertFromRaw(raw);
            }

            set
            {
                double rawValue = ConvertToRaw(value);
                // Assigning the raw value is what triggers OnRawValueChanged when the base detects
                // a change.
                RawValue = rawValue;
            }
        }

        public event EventHandler<AnimatedValueChangedEventArgs<T>>? ValueChanged;

        protected virtual void OnValueChanged(T oldValue, T newValue, AnimatedValueChangedReason reason)
        {
            // Both conversions have already run, so a raw change that maps to the same T (for
            // example through rounding) is filtered out here.
            if (!IsDisposed && !AreValuesEqual(oldValue, newValue))
            {
                RaisePropertyChanged(valuePropertyChangedEventArgs);

                // A PropertyChanged handler may dispose this object, so disposal is checked again
                // before raising ValueChanged.
                if (!IsDisposed)
                {
                    ValueChanged.RaisePooled(this, oldValue, newValue, reason);
                }
            }
        }

        protected override void OnRawValueChanged(double oldRawValue, double newRawValue, AnimatedValueChangedReason reason)
        {
            if (!IsDisposed)
            {
                // Conversion and typed notification are skipped once disposed, but the base
                // handler below still runs either way.
                T oldValue = ConvertFromRaw(oldRawValue);
                T newValue = ConvertFromRaw(newRawValue);
                OnValueChanged(oldValue, newValue, reason);
            }

            base.OnRawValueChanged(oldRawValue, newRawValue, reason);
        }

        public T FinalValue
        {
            get
            {
                double rawValue = RawFinalValue;
                return ConvertFromRaw(rawValue);
            }
        }

        public T PreviousValue
        {
            get
            {
                double rawValue = RawPreviousValue;
                return ConvertFromRaw(rawValue);
            }
        }

        /// <summary>
        /// The target is converted to raw once, and the base animates the raw double with the given
        /// transition, SmoothStop by default.
        /// </summary>
        public void AnimateValueTo(T finalValue, AnimationSeconds duration, AnimationTransitionType transitionType = AnimationTransitionType.SmoothStop)
        {
            double rawValue = ConvertToRaw(finalValue);
            AnimateRawValueTo(rawValue, duration, transitionType);
        }

        protected override string GetDebuggerDisplayName()
        {
            if (!string.IsNullOrEmpty(Name))
            {
                return $"Value={Value}, PreviousValue={PreviousValue}, FinalValue={FinalValue}, IsAnimating={IsAnimating}, Name={Name}";
            }
            else
            {
                return $"Value={Value}, PreviousValue={PreviousValue}, FinalValue={FinalValue}, IsAnimating={IsAnimating}";
            }
        }

        /// <summary>
        /// One static args instance is shared by every instance and every change, so no allocation
        /// happens per notification.
        /// </summary>
        private static readonly PropertyChangedEventArgs valuePropertyChangedEventArgs =
            new PropertyChangedEventArgs("Value");
    }
}
