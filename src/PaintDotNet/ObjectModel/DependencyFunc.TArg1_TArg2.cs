using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Represents a <see cref="DependencyValue{T}"/> that is calculated using a delegate.
    /// </summary>
    /// <typeparam name="TArg1">The type of the first argument the func receives.</typeparam>
    /// <typeparam name="TArg2">The type of the second argument the func receives.</typeparam>
    /// <typeparam name="TResult">The type of the value the func returns.</typeparam>
    internal sealed class DependencyFunc<TArg1, TArg2, TResult>
        : DependencyFuncBase<TArg1, TArg2, TResult>
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DependencyFunc()
        {
        }

        public DependencyFunc(Func<TArg1, TArg2, TResult> func)
            : this()
        {
            Func = func;
        }

        /// <summary>
        /// Argument sources are attached in order, 1 then 2. The chained constructor has already
        /// set Func, so the delegate first runs with both arguments at their defaults.
        /// </summary>
        public DependencyFunc(
            Func<TArg1, TArg2, TResult> func,
            DependencyValue<TArg1> arg1Source,
            DependencyValue<TArg2> arg2Source)
            : this(func)
        {
            SetArgInput(1, arg1Source);
            SetArgInput(2, arg2Source);
        }

        /// <summary>
        /// Returns a blank instance. Freezable cloning copies Func and the argument properties onto
        /// it afterwards.
        /// </summary>
        protected override Freezable CreateInstanceCore() =>
            new DependencyFunc<TArg1, TArg2, TResult>();

        public Func<TArg1, TArg2, TResult> Func
        {
            get => (Func<TArg1, TArg2, TResult>)GetValue(FuncProperty);
            set => SetValue(FuncProperty, value);
        }

        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                typeof(Func<TArg1, TArg2, TResult>),
                typeof(DependencyFunc<TArg1, TArg2, TResult>),
                new PropertyMetadata(null, (s, e) => ((DependencyFunc<TArg1, TArg2, TResult>)s).FuncPropertyChanged(e)));

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        /// <summary>
        /// WPF calls this whenever Value is set or UpdateValue runs. With a Func, the base value is
        /// ignored and the arguments are read as their current effective values.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            var func = Func;

            if (func is not null)
            {
                var x1 = Arg1;
                var x2 = Arg2;
                return func(x1, x2);
            }
            else
            {
                return baseValue;
            }
        }
    } // DependencyFunc
}
