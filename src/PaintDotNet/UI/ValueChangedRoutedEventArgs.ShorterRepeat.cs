using PaintDotNet.Diagnostics;
using PaintDotNet.UI.Media;
using System.Windows;

#nullable enable

namespace PaintDotNet.UI
{
    /// <summary>
    /// Base class for use with the <see cref="UIElement.ValueChangedEvent"/>.
    /// </summary>
    internal abstract class ValueChangedRoutedEventArgs
        : RoutedEventArgs
    {
        /// <summary>
        /// Derived classes supply the boxed values so the base class can expose them as object
        /// without knowing T.
        /// </summary>
        protected abstract object? GetOldValue();
        protected abstract object? GetNewValue();

        /// <summary>
        /// Gets the old value that triggered this event.
        /// </summary>
        public object? OldValue => GetOldValue();

        /// <summary>
        /// Gets the new value that triggered this event.
        /// </summary>
        public object? NewValue => GetNewValue();

        protected ValueChangedRoutedEventArgs(RoutedEvent routedEvent, DependencyObject source)
            : base(routedEvent, source)
        {
        }
    }

    /// <inheritdoc/>
    internal class ValueChangedRoutedEventArgs<T>
        : ValueChangedRoutedEventArgs
    {
        private readonly T oldValue;
        private object? oldValueBoxed;
        private readonly T newValue;
        private object? newValueBoxed;

        /// <summary>
        /// Gets the old value that triggered this event.
        /// </summary>
        public new T OldValue => this.oldValue;

        /// <summary>
        /// Gets the new value that triggered this event.
        /// </summary>
        public new T NewValue => this.newValue;

        public ValueChangedRoutedEventArgs(RoutedEvent routedEvent, DependencyObject source, T oldValue, T newValue)
            : base(routedEvent, source)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        protected override object? GetOldValue()
        {
            // Boxes lazily and caches the box, so repeated reads of the untyped OldValue return
            // the same object and allocate at most once; a null value stays null and is re-checked
            // each time.
            this.oldValueBoxed ??= this.oldValue;
            return this.oldValueBoxed;
        }

        protected override object? GetNewValue()
        {
            // Same lazy boxing as the old value.
            this.newValueBoxed ??= this.newValue;
            return this.newValueBoxed;
        }
    }
}
