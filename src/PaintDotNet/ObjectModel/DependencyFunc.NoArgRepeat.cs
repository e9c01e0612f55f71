using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Represents a <see cref="DependencyValue{T}"/> that is calculated using a delegate.
    /// </summary>
    /// <typeparam name="TResult">The type of the value the func returns.</typeparam>
    internal abstract class DependencyFunc<TResult>
        : DependencyValue<TResult>
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DependencyFunc()
        {
        }

        /// <summary>
        /// Assigning Func fires its change callback, which runs the delegate at once. Value is
        /// filled before the constructor returns.
        /// </summary>
        public DependencyFunc(Func<TResult> func)
            : this()
        {
            Func = func;
        }

        public Func<TResult> Func
        {
            get => (Func<TResult>)GetValue(FuncProperty);
            set => SetValue(FuncProperty, value);
        }

        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                typeof(Func<TResult>),
                typeof(DependencyFunc<TResult>),
                new PropertyMetadata(null, (s, e) => ((DependencyFunc<TResult>)s).FuncPropertyChanged(e)));

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        /// <summary>
        /// A non-null Func overrides any locally set Value, so its result always wins. With Func
        /// null, the set or default value passes through unchanged.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            var func = Func;

            if (func is null)
            {
                return baseValue;
            }
            else
            {
                return func();
            }
        }
    } // DependencyFunc
}
