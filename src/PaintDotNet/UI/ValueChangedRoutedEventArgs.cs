/*
 * Routed event arguments that carry an old and a new value. The non-generic base exposes both
 * values as object through abstract getters. The generic subclass stores them strongly typed, and
 * answers those getters by boxing each stored value on first request and caching the box.
 */
using PaintDotNet.Numerics;
using System.Windows;

namespace PaintDotNet.UI
{
    internal abstract class ValueChangedRoutedEventArgs
        : RoutedEventArgs
    {
        protected abstract object GetOldValue();
        protected abstract object GetNewValue();

        public object OldValue => GetOldValue();
        public object NewValue => GetNewValue();

        protected ValueChangedRoutedEventArgs(
            RoutedEvent routedEvent,
            DependencyObject source)
            : base(routedEvent, source)
        {
        }
    }

    internal class ValueChangedRoutedEventArgs<T>
        : ValueChangedRoutedEventArgs
    {
        private T oldValue;
        private object? oldValueBoxed;

        private T newValue;
        private object? newValueBoxed;

        /// <summary>
        /// These hide the base's object-typed properties, so callers holding the generic type read
        /// T directly without boxing.
        /// </summary>
        public T OldValue => this.oldValue;
        public T NewValue => this.newValue;

        public ValueChangedRoutedEventArgs(
            RoutedEvent routedEvent,
            DependencyObject source,
            T oldValue,
            T newValue)
            : base(routedEvent, source)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        protected override object GetOldValue()
        {
            // Boxing happens at most once per args instance, and later reads return the same box.
            // If T is a reference type and the value is null, the cache stays null and null is
            // returned each time.
            this.oldValueBoxed ??= this.oldValue;
            return this.oldValueBoxed;
        }

        protected override object GetNewValue()
        {
            this.newValueBoxed ??= this.newValue;
            return this.newValueBoxed;
        }
    }
}
