/*
 * Computes Value from four dependency-property inputs by calling Func with their current values
 * during coercion. Any change to Func or to an argument calls UpdateValue, which re-runs
 * CoerceValueProperty; if the result differs from the current Value, ValueChanged follows. A null
 * Func makes Value behave as a plain settable property.
 */
using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal sealed class DependencyFunc<TArg1, TArg2, TArg3, TArg4, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>
    {
        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(
                nameof(Func),
                typeof(Func<TArg1, TArg2, TArg3, TArg4, TResult>),
                typeof(DependencyFunc<TArg1, TArg2, TArg3, TArg4, TResult>),
                new PropertyMetadata(
                    null,
                    (dO, e) => ((DependencyFunc<TArg1, TArg2, TArg3, TArg4, TResult>)dO).FuncPropertyChanged(e)
                    )
                );

        public DependencyFunc()
        {
        }

        public DependencyFunc(Func<TArg1, TArg2, TArg3, TArg4, TResult> func)
        {
            this.Func = func;
        }

        /// <summary>
        /// Func is assigned through this(func) before the four inputs are attached, so Value may
        /// already be computed once from default arguments.
        /// </summary>
        public DependencyFunc(Func<TArg1, TArg2, TArg3, TArg4, TResult> func, DependencyValue<TArg1> arg1Source, DependencyValue<TArg2> arg2Source, DependencyValue<TArg3> arg3Source, DependencyValue<TArg4> arg4Source)
            : this(func)
        {
            this.SetArgInput(1, arg1Source);
            this.SetArgInput(2, arg2Source);
            this.SetArgInput(3, arg3Source);
            this.SetArgInput(4, arg4Source);
        }

        /// <summary>
        /// Cloning creates the empty instance here and then copies Func, the arguments and Value
        /// into it.
        /// </summary>
        protected override Freezable CreateInstanceCore() => new DependencyFunc<TArg1, TArg2, TArg3, TArg4, TResult>();

        public Func<TArg1, TArg2, TArg3, TArg4, TResult> Func
        {
            get => (Func<TArg1, TArg2, TArg3, TArg4, TResult>)this.GetValue(FuncProperty);
            set => this.SetValue(FuncProperty, value);
        }

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        /// <summary>
        /// Each call rereads Arg1 to Arg4, so the delegate always sees current values. For example,
        /// with Func = (a, b, c, d) =&gt; a * b + c - d and args 2, 3, 4, 1, Value becomes 9.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            Func<TArg1, TArg2, TArg3, TArg4, TResult> func = this.Func;

            if (func is null)
            {
                return baseValue;
            }
            else
            {
                var arg1 = this.Arg1;
                var arg2 = this.Arg2;
                var arg3 = this.Arg3;
                var arg4 = this.Arg4;
                return func(arg1, arg2, arg3, arg4);
            }
        }
    }
}
