/*
 * Base for Freezable objects whose single read-only Value dependency property is computed by the
 * object itself. Value can only be set through the protected key. A subclass can instead supply it
 * by overriding OnCoerceValueProperty and calling UpdateValue, which re-runs coercion. When the
 * effective value changes, the change callback calls OnValueChanged and then raises ValueChanged.
 */
using PaintDotNet.ComponentModel;
using System.Security;
using System.Windows;
using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;

namespace PaintDotNet.ObjectModel
{
    internal abstract class ReadOnlyDependencyValue<T>
        : DependencyResource
    {
        /// <summary>
        /// Identifies the <see cref="Value"/> read-only dependency property.
        /// </summary>
        protected static readonly DependencyPropertyKey ValuePropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(Value),
                typeof(T),
                typeof(ReadOnlyDependencyValue<T>),
                new PropertyMetadata(
                    default(T),
                    delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
                    {
                        ((ReadOnlyDependencyValue<T>)s).ValuePropertyChanged(e);
                    },
                    delegate (DependencyObject dO, object bV)
                    {
                        // Whatever OnCoerceValueProperty returns becomes the effective value, even
                        // when the base value is still default(T).
                        return ((ReadOnlyDependencyValue<T>)dO).OnCoerceValueProperty(bV);
                    }));

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = ValuePropertyKey.DependencyProperty;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ReadOnlyDependencyValue{T}"/> class.
        /// </summary>
        protected ReadOnlyDependencyValue()
        {
        }

        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        public T Value
        {
            get => (T)GetValue(ValueProperty);
            // A read-only dependency property can only be set with its DependencyPropertyKey, so
            // only this class and its subclasses can write Value.
            protected set => SetValue(ValuePropertyKey, value);
        }

        public DependencyProperty GetValueProperty()
        {
            return ValueProperty;
        }

        protected DependencyPropertyKey GetValuePropertyKey()
        {
            return ValuePropertyKey;
        }

        public event ValueChangedEventHandler<T>? ValueChanged;

        /// <summary>
        /// Called whenever the value of the property changes.
        /// </summary>
        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
        }

        private void ValuePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The virtual hook runs before ValueChanged subscribers are notified.
            OnValueChanged((T)e.OldValue, (T)e.NewValue);
            this.ValueChanged.Raise(this, e);
        }

        protected virtual object? OnCoerceValueProperty(object baseValue)
        {
            return baseValue;
        }

        protected void UpdateValue()
        {
            // Re-runs the coerce callback on the current base value. If the coerced result
            // differs, the change callback fires.
            CoerceValue(ValueProperty);
        }
    }
}
