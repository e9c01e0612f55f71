/*
 * Computes a dependency value from two inputs by calling a stored two-argument delegate during
 * coercion of Value. Setting Func, Arg1 or Arg2 calls UpdateValue, so Value follows the delegate's
 * result automatically. A null Func leaves Value as a plain stored value.
 */
using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal sealed class DependencyFunc<TArg1, TArg2, TResult>
        : DependencyFuncBase<TArg1, TArg2, TResult>
    {
        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                                        typeof(Func<TArg1, TArg2, TResult>),
                                        typeof(DependencyFunc<TArg1, TArg2, TResult>),
                                        new PropertyMetadata(
                                            null,
                                            (dO, e) => ((DependencyFunc<TArg1, TArg2, TResult>)dO).FuncPropertyChanged(e)
                                            )
                                        );

        public DependencyFunc()
        {
        }

        public DependencyFunc(Func<TArg1, TArg2, TResult> func)
        {
            this.Func = func;
        }

        /// <summary>
        /// Func is assigned first via this(func), so the delegate may run before either input is
        /// attached, with both arguments at their defaults.
        /// </summary>
        public DependencyFunc(Func<TArg1, TArg2, TResult> func, DependencyValue<TArg1> arg1Source, DependencyValue<TArg2> arg2Source)
            : this(func)
        {
            this.SetArgInput(1, arg1Source);
            this.SetArgInput(2, arg2Source);
        }

        protected override Freezable CreateInstanceCore() => new DependencyFunc<TArg1, TArg2, TResult>();

        public Func<TArg1, TArg2, TResult> Func
        {
            get => (Func<TArg1, TArg2, TResult>)this.GetValue(FuncProperty);
            set => this.SetValue(FuncProperty, value);
        }

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        /// <summary>
        /// Example: with Func = (a, b) =&gt; a - b, Arg1 = 10 and Arg2 = 4, Value is coerced to 6.
        /// Any direct assignment to Value is overridden while Func is non-null. Reassigning Arg2 =
        /// 4 fires no change callback, so no recompute happens.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            Func<TArg1, TArg2, TResult> func = this.Func;

            if (func is null)
            {
                return baseValue;
            }
            else
            {
                var arg1 = this.Arg1;
                var arg2 = this.Arg2;
                return func(arg1, arg2);
            }
        }
    }
}
