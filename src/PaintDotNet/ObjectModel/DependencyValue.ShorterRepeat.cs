/*
 * Holds one typed value in a dependency property whose coerce callback is the virtual
 * CoerceValueProperty. The base implementation returns the value unchanged. Derived classes
 * override it to compute the value and call UpdateValue when their inputs change. When the coerced
 * result differs from the old value, the change callback runs OnValueChanged and then raises
 * ValueChanged.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal class DependencyValue<T>
        : DependencyResource
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value),
                                        typeof(T),
                                        typeof(DependencyValue<T>),
                                        new PropertyMetadata(
                                            default(T),
                                            (dO, e) => ((DependencyValue<T>)dO).ValuePropertyChanged(e),
                                            (dO, bV) => ((DependencyValue<T>)dO).CoerceValueProperty(bV))
                                        );

        public DependencyValue()
        {
        }

        public DependencyValue(T value) => this.Value = value;

        protected override Freezable CreateInstanceCore() => new DependencyValue<T>();

        public T Value
        {
            get => (T)this.GetValue(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        public DependencyProperty GetValueProperty() => ValueProperty;

        public event ValueChangedEventHandler<T>? ValueChanged;

        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
        }

        /// <summary>
        /// The virtual hook sees the change before event subscribers do.
        /// </summary>
        private void ValuePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            OnValueChanged((T)e.OldValue, (T)e.NewValue);
            ValueChanged.Raise(this, e);
        }

        protected virtual object? CoerceValueProperty(object? baseValue) => baseValue;

        /// <summary>
        /// CoerceValue re-runs the coerce callback on the current base value. The change callback
        /// fires only when the coerced result differs from the previous value.
        /// </summary>
        public void UpdateValue() => this.CoerceValue(ValueProperty);
    }
}
