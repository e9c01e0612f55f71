using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Represents a value that can be used as either the output of a calculation or
    /// as the input to a calculation. It also provides change notification.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    internal class DependencyValue<T>
        : DependencyResource
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DependencyValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="value">The initialize value for the <see cref="Value"/> property.</param>
        public DependencyValue(T value)
            : this()
        {
            // Goes through the coerce callback, so in a subclass with a computed value this sets
            // only the base value.
            Value = value;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DependencyValue<T>();
        }

        /// <summary>
        /// Identifies the Value DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(T), typeof(DependencyValue<T>),
                new PropertyMetadata(default(T),
                    (s, e) => ((DependencyValue<T>)s).ValuePropertyChanged(e),
                    (dO, bV) => ((DependencyValue<T>)dO).CoerceValueProperty(bV)));

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Each closed generic type registers its own ValueProperty. This returns the one for T.
        /// </summary>
        public DependencyProperty GetValueProperty() => ValueProperty;

        public event ValueChangedEventHandler<T>? ValueChanged;

        protected virtual void OnValueChanged(T oldValue, T newValue)
        {
        }

        private void ValuePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The overridable hook runs before ValueChanged subscribers are notified.
            OnValueChanged((T)e.OldValue, (T)e.NewValue);
            ValueChanged.Raise(this, e);
        }

        /// <summary>
        /// WPF invokes this on every set and on UpdateValue. An override's result becomes Value in
        /// place of the base value.
        /// </summary>
        protected virtual object? CoerceValueProperty(object? baseValue)
        {
            return baseValue;
        }

        public void UpdateValue()
        {
            // Reruns coercion on the current base value. The change callback fires only if the
            // result differs.
            CoerceValue(ValueProperty);
        }
    }
}
