using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Represents a <see cref="DependencyValue{T}"/> that is calculated using a delegate.
    /// </summary>
    /// <typeparam name="TArg1">The type of the first argument the func receives.</typeparam>
    /// <typeparam name="TResult">The type of the value the func returns.</typeparam>
    internal sealed class DependencyFunc<TArg1, TResult>
        : DependencyFuncBase<TArg1, TResult>
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DependencyFunc()
        {
        }

        /// <summary>
        /// Setting Func here evaluates it immediately with Arg1 still at default(TArg1), so the
        /// delegate must accept default input.
        /// </summary>
        public DependencyFunc(Func<TArg1, TResult> func)
            : this()
        {
            Func = func;
        }

        /// <summary>
        /// The chained constructor sets Func first, so the delegate has already run once before
        /// argument 1 is wired to arg1Source.
        /// </summary>
        public DependencyFunc(Func<TArg1, TResult> func, DependencyValue<TArg1> arg1Source)
            : this(func)
        {
            SetArgInput(1, arg1Source);
        }

        /// <summary>
        /// Freezable cloning copies the property values, Func included, onto this blank instance.
        /// </summary>
        protected override Freezable CreateInstanceCore() =>
            new DependencyFunc<TArg1, TResult>();

        public Func<TArg1, TResult> Func
        {
            get => (Func<TArg1, TResult>)GetValue(FuncProperty);
            set => SetValue(FuncProperty, value);
        }

        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                typeof(Func<TArg1, TResult>),
                typeof(DependencyFunc<TArg1, TResult>),
                new PropertyMetadata(null, (s, e) => ((DependencyFunc<TArg1, TResult>)s).FuncPropertyChanged(e)));

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        protected override object CoerceValueProperty(object baseValue)
        {
            var func = Func;

            if (func is not null)
            {
                var x = Arg1;
                return func(x);
            }
            else
            {
                return baseValue;
            }
        }
    } // DependencyFunc
}
