/*
 * Computes a dependency value from three inputs, Arg1 to Arg3, through a stored delegate. Changes
 * to Func or to any input call UpdateValue, WPF re-runs CoerceValueProperty, and the delegate's
 * result becomes Value. If Func is null, coercion passes the locally set Value through unchanged.
 */
using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal sealed class DependencyFunc<TArg1, TArg2, TArg3, TResult> : DependencyFuncBase<TArg1, TArg2, TArg3, TResult>
    {
        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                                        typeof(Func<TArg1, TArg2, TArg3, TResult>),
                                        typeof(DependencyFunc<TArg1, TArg2, TArg3, TResult>),
                                        new PropertyMetadata(
                                            null,
                                            (dO, e) => ((DependencyFunc<TArg1, TArg2, TArg3, TResult>)dO).FuncPropertyChanged(e)
                                            )
                                        );

        public DependencyFunc()
        {
        }

        public DependencyFunc(Func<TArg1, TArg2, TArg3, TResult> func)
        {
            this.Func = func;
        }

        /// <summary>
        /// The chained constructor stores func before the inputs are attached, so the delegate can
        /// run once with all three arguments at their defaults.
        /// </summary>
        public DependencyFunc(Func<TArg1, TArg2, TArg3, TResult> func, DependencyValue<TArg1> arg1Source, DependencyValue<TArg2> arg2Source, DependencyValue<TArg3> arg3Source)
            : this(func)
        {
            this.SetArgInput(1, arg1Source);
            this.SetArgInput(2, arg2Source);
            this.SetArgInput(3, arg3Source);
        }

        /// <summary>
        /// Freezable's clone machinery calls this for a blank instance of the same closed type and
        /// then copies the property values into it.
        /// </summary>
        protected override Freezable CreateInstanceCore() => new DependencyFunc<TArg1, TArg2, TArg3, TResult>();

        public Func<TArg1, TArg2, TArg3, TResult> Func
        {
            get => (Func<TArg1, TArg2, TArg3, TResult>)this.GetValue(FuncProperty);
            set => this.SetValue(FuncProperty, value);
        }

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        /// <summary>
        /// Example: with Func = (a, b, c) =&gt; a + b + c and arguments 1, 2, 3, Value is coerced
        /// to 6. Changing Arg3 to 4 triggers UpdateValue and Value becomes 7. An exception from the
        /// delegate surfaces from the setter that started the update.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            Func<TArg1, TArg2, TArg3, TResult> func = this.Func;

            if (func is null)
            {
                return baseValue;
            }
            else
            {
                var arg1 = this.Arg1;
                var arg2 = this.Arg2;
                var arg3 = this.Arg3;
                return func(arg1, arg2, arg3);
            }
        }
    }
}
