/*
 * Base for freezable objects that expose one read-only WPF dependency property, Value, which only
 * derived classes can set through the property key. Property changes call OnValueChanged and then
 * raise ValueChanged. Coercion runs through the virtual OnCoerceValueProperty, and UpdateValue
 * forces it to run again so a derived class can recompute Value from its own state. The
 * two-parameter form creates TDerived instances when the freezable is cloned.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class ReadOnlyDependencyValue<T>
        : DependencyResource
    {
        /// <summary>
        /// Registered once per closed type T, with default(T) as the initial value.
        /// </summary>
        protected static readonly DependencyPropertyKey ValuePropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(Value),
                typeof(T),
                typeof(ReadOnlyDependencyValue<T>),
                new PropertyMetadata(
                    default(T),
                    (s, e) => ((ReadOnlyDependencyValue<T>)s).ValuePropertyChanged(e),
                    (dO, bV) => ((ReadOnlyDependencyValue<T>)dO).OnCoerceValueProperty(bV)));

        public static readonly DependencyProperty ValueProperty = ValuePropertyKey.DependencyProperty;

        protected ReadOnlyDependencyValue()
        {
        }

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            protected set => SetValue(ValuePropertyKey, value);
        }

        public DependencyProperty GetValueProperty() => ValueProperty;

        protected DependencyPropertyKey GetValuePropertyKey() => ValuePropertyKey;

        public event ValueChangedEventHandler<T>? ValueChanged;
        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
        }

        private void ValuePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            OnValueChanged((T)e.OldValue, (T)e.NewValue);
            ValueChanged.Raise(this, e);
        }

        protected virtual object OnCoerceValueProperty(object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        /// CoerceValue re-invokes OnCoerceValueProperty with the base value; returning something
        /// different there changes Value and runs the change callback.
        /// </summary>
        protected void UpdateValue()
        {
            CoerceValue(ValueProperty);
        }
    }

    internal abstract class ReadOnlyDependencyValue<T, TDerived>
        : ReadOnlyDependencyValue<T>
        where TDerived : ReadOnlyDependencyValue<T, TDerived>, new()
    {
        protected ReadOnlyDependencyValue()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TDerived();
        }
    }
}
