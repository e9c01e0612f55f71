/*
 * Turns a one-argument delegate into a dependency value that recomputes itself. Value is coerced
 * to Func(Arg1) each time Func or Arg1 changes, because both change callbacks call UpdateValue and
 * coercion evaluates the delegate. Without a delegate, Value is whatever was set directly.
 */
using System;
using System.Windows;
using DE = System.Runtime.ExceptionServices.ExceptionDispatchInfo;

namespace PaintDotNet.ObjectModel
{
    internal sealed class DependencyFunc<TArg1, TResult>
        : DependencyFuncBase<TArg1, TResult>
    {
        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                                        typeof(Func<TArg1, TResult>),
                                        typeof(DependencyFunc<TArg1, TResult>),
                                        new PropertyMetadata(
                                            null,
                                            (dO, e) => ((DependencyFunc<TArg1, TResult>)dO).FuncPropertyChanged(e)
                                            )
                                        );

        public DependencyFunc()
        {
        }

        public DependencyFunc(Func<TArg1, TResult> func)
        {
            this.Func = func;
        }

        /// <summary>
        /// Func is set first, so a non-null delegate is already evaluated once with Arg1 at
        /// default(TArg1) before the input is attached.
        /// </summary>
        public DependencyFunc(Func<TArg1, TResult> func, DependencyValue<TArg1> arg1Source)
            : this(func)
        {
            this.SetArgInput(1, arg1Source);
        }

        /// <summary>
        /// Freezable cloning needs a fresh instance of this exact closed type; property values are
        /// copied into it afterwards.
        /// </summary>
        protected override Freezable CreateInstanceCore() => new DependencyFunc<TArg1, TResult>();

        public Func<TArg1, TResult> Func
        {
            get => (Func<TArg1, TResult>)this.GetValue(FuncProperty);
            set => this.SetValue(FuncProperty, value);
        }

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        /// <summary>
        /// Example: with Func = x =&gt; x * 2 and Arg1 = 5, coercion returns 10 whatever value was
        /// assigned to Value. Setting Arg1 to 5 again produces no change callback, so no recompute
        /// happens.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            Func<TArg1, TResult> func = this.Func;

            if (func is null)
            {
                return baseValue;
            }
            else
            {
                TArg1 arg1 = this.Arg1;
                return func(arg1);
            }
        }
    }
}
