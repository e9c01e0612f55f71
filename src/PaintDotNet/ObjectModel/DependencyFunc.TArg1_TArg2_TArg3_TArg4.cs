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
    /// <typeparam name="TResult">The type of the value the func returns.</typeparam>
    internal sealed class DependencyFunc<TArg1, TArg2, TArg3, TArg4, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DependencyFunc()
        {
        }

        /// <summary>
        /// Because the Func callback fires here, the delegate runs once with four default arguments
        /// before any source is attached.
        /// </summary>
        public DependencyFunc(Func<TArg1, TArg2, TArg3, TArg4, TResult> func)
            : this()
        {
            Func = func;
        }

        /// <summary>
        /// Sources are attached one at a time. If attaching one changes an argument, Value is
        /// recomputed then, so the delegate may see a mix of new and default arguments.
        /// </summary>
        public DependencyFunc(
            Func<TArg1, TArg2, TArg3, TArg4, TResult> func,
            DependencyValue<TArg1> arg1Source,
            DependencyValue<TArg2> arg2Source,
            DependencyValue<TArg3> arg3Source,
            DependencyValue<TArg4> arg4Source)
            : this(func)
        {
            SetArgInput(1, arg1Source);
            SetArgInput(2, arg2Source);
            SetArgInput(3, arg3Source);
            SetArgInput(4, arg4Source);
        }

        /// <summary>
        /// Returns an empty instance for Freezable cloning, which copies Func and Arg1 to Arg4
        /// afterwards.
        /// </summary>
        protected override Freezable CreateInstanceCore() =>
            new DependencyFunc<TArg1, TArg2, TArg3, TArg4, TResult>();

        public Func<TArg1, TArg2, TArg3, TArg4, TResult> Func
        {
            get => (Func<TArg1, TArg2, TArg3, TArg4, TResult>)GetValue(FuncProperty);
            set => SetValue(FuncProperty, value);
        }

        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                typeof(Func<TArg1, TArg2, TArg3, TArg4, TResult>),
                typeof(DependencyFunc<TArg1, TArg2, TArg3, TArg4, TResult>),
                new PropertyMetadata(null, (s, e) => ((DependencyFunc<TArg1, TArg2, TArg3, TArg4, TResult>)s).FuncPropertyChanged(e)));

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        /// <summary>
        /// An exception from the delegate propagates out of the coercion, and so out of whichever
        /// set or UpdateValue call triggered it.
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
                return func(x1, x2, x3, x4);
            }
            else
            {
                return baseValue;
            }
        }
    } // DependencyFunc
}
