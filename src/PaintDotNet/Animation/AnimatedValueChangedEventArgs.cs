/*
 * Event arguments for typed animated value changes, taken from the pooled base and exposing its
 * three generic slots as old value, new value and reason.
 */
namespace PaintDotNet.Animation
{
    internal sealed class AnimatedValueChangedEventArgs<T>
        : PooledEventArgs<AnimatedValueChangedEventArgs<T>, T, T, AnimatedValueChangedReason>
    {
        /// <summary>
        /// Hides the base Get so callers receive the derived type directly; the same three values
        /// are forwarded unchanged.
        /// </summary>
        public new static AnimatedValueChangedEventArgs<T> Get(T oldValue, T newValue, AnimatedValueChangedReason reason) =>
            PooledEventArgs<AnimatedValueChangedEventArgs<T>, T, T, AnimatedValueChangedReason>.Get(oldValue, newValue, reason);

        public T OldValue => Value1;
        public T NewValue => Value2;
        public AnimatedValueChangedReason Reason => Value3;
    }
}
