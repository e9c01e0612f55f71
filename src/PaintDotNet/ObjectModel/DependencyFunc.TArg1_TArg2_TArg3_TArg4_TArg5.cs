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
    /// <typeparam name="TArg4">The type of the fourth argument the func receives.</typeparam>
    /// <typeparam name="TArg5">The type of the fifth argument the func receives.</typeparam>
    /// <typeparam name="TResult">The type of the value the func returns.</typeparam>
    internal sealed class DependencyFunc<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DependencyFunc()
        {
        }

        /// <summary>
        /// Setting Func runs it at once with five default arguments, so it must handle default
        /// input for every argument type.
        /// </summary>
        public DependencyFunc(Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult> func)
            : this()
        {
            Func = func;
        }

        /// <summary>
        /// Slots 1 to 5 are filled in order. If attaching a source changes an argument, Value is
        /// recomputed right then, possibly with later arguments still at default.
        /// </summary>
        public DependencyFunc(
            Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult> func,
            DependencyValue<TArg1> arg1Source,
            DependencyValue<TArg2> arg2Source,
            DependencyValue<TArg3> arg3Source,
            DependencyValue<TArg4> arg4Source,
            DependencyValue<TArg5> arg5Source)
            : this(func)
        {
            SetArgInput(1, arg1Source);
            SetArgInput(2, arg2Source);
            SetArgInput(3, arg3Source);
            SetArgInput(4, arg4Source);
            SetArgInput(5, arg5Source);
        }

        /// <summary>
        /// Blank instance for Freezable cloning. The copied Func and argument values are applied
        /// after construction.
        /// </summary>
        protected override Freezable CreateInstanceCore() =>
            new DependencyFunc<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>();

        public Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult> Func
        {
            get => (Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>)GetValue(FuncProperty);
            set => SetValue(FuncProperty, value);
        }

        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                typeof(Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>),
                typeof(DependencyFunc<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>),
                new PropertyMetadata(null, (s, e) => ((DependencyFunc<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>)s).FuncPropertyChanged(e)));

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        /// <summary>
        /// Example: with Func (a, b, c, d, e) =&gt; a * b + c - d + e and arguments 2, 3, 4, 1, 5,
        /// Value becomes 14. Without a Func, the base value is kept.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            var func = Func;

            if (func is not null)
            {
                var x1 = Arg1;
                var x2 = Arg2;
                var x3 = Arg3;
                var x4 = Arg4;
                var x5 = Arg5;
                return func(x1, x2, x3, x4, x5);
            }
            else
            {
                return baseValue;
            }
        }
    } // DependencyFunc
}
