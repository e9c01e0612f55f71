using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Represents a <see cref="DependencyValue{T}"/> that is calculated using a delegate.
    /// </summary>
    /// <typeparam name="TArg1">The type of the first argument the func receives.</typeparam>
    /// <typeparam name="TArg2">The type of the second argument the func receives.</typeparam>
    /// <typeparam name="TArg3">The type of the third argument the func receives.</typeparam>
    /// <typeparam name="TResult">The type of the value the func returns.</typeparam>
    internal sealed class DependencyFunc<TArg1, TArg2, TArg3, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TResult>
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DependencyFunc()
        {
        }

        /// <summary>
        /// Setting Func triggers an immediate evaluation with all three arguments at their
        /// defaults.
        /// </summary>
        public DependencyFunc(Func<TArg1, TArg2, TArg3, TResult> func)
            : this()
        {
            Func = func;
        }

        /// <summary>
        /// Sources go to argument slots 1, 2 and 3 in that order. The position number must match
        /// the type parameter it feeds.
        /// </summary>
        public DependencyFunc(
            Func<TArg1, TArg2, TArg3, TResult> func,
            DependencyValue<TArg1> arg1Source,
            DependencyValue<TArg2> arg2Source,
            DependencyValue<TArg3> arg3Source)
            : this(func)
        {
            SetArgInput(1, arg1Source);
            SetArgInput(2, arg2Source);
            SetArgInput(3, arg3Source);
        }

        protected override Freezable CreateInstanceCore() =>
            new DependencyFunc<TArg1, TArg2, TArg3, TResult>();

        public Func<TArg1, TArg2, TArg3, TResult> Func
        {
            get => (Func<TArg1, TArg2, TArg3, TResult>)GetValue(FuncProperty);
            set => SetValue(FuncProperty, value);
        }

        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                typeof(Func<TArg1, TArg2, TArg3, TResult>),
                typeof(DependencyFunc<TArg1, TArg2, TArg3, TResult>),
                new PropertyMetadata(null, (s, e) => ((DependencyFunc<TArg1, TArg2, TArg3, TResult>)s).FuncPropertyChanged(e)));

        /// <summary>
        /// Replacing the delegate recomputes Value at once. Setting it to null keeps whatever base
        /// value Value holds.
        /// </summary>
        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        /// <summary>
        /// Example: Func (a, b, c) =&gt; a + b + c with arguments 1, 2 and 3 coerces Value to 6,
        /// whatever was assigned to Value directly.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            var func = Func;

            if (func is not null)
            {
                var x1 = Arg1;
                var x2 = Arg2;
                var x3 = Arg3;
                return func(x1, x2, x3);
            }
            else
            {
                return baseValue;
            }
        }
    } // DependencyFunc
}
