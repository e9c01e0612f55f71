/*
 * Computes a dependency value from five dependency-property inputs by running a stored delegate.
 * Setting Func or any of Arg1 to Arg5 calls UpdateValue, which makes WPF re-run
 * CoerceValueProperty. That override reads the five current arguments and returns the delegate's
 * result as the coerced Value. With no delegate, Value keeps whatever was assigned to it directly.
 */
using System;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal sealed class DependencyFunc<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>
    {
        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                                        typeof(Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>),
                                        typeof(DependencyFunc<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>),
                                        new PropertyMetadata(
                                            null,
                                            (dO, e) => ((DependencyFunc<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>)dO).FuncPropertyChanged(e)
                                            )
                                        );

        public DependencyFunc()
        {
        }

        public DependencyFunc(Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult> func)
        {
            this.Func = func;
        }

        /// <summary>
        /// this(func) runs first, so Func is already set before any input is attached. A non-null
        /// func is therefore called once while all five arguments are still at their defaults (for
        /// example 0 for int), and it must cope with them.
        /// </summary>
        public DependencyFunc(Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult> func, DependencyValue<TArg1> arg1Source, DependencyValue<TArg2> arg2Source, DependencyValue<TArg3> arg3Source, DependencyValue<TArg4> arg4Source, DependencyValue<TArg5> arg5Source)
            : this(func)
        {
            this.SetArgInput(1, arg1Source);
            this.SetArgInput(2, arg2Source);
            this.SetArgInput(3, arg3Source);
            this.SetArgInput(4, arg4Source);
            this.SetArgInput(5, arg5Source);
        }

        /// <summary>
        /// Freezable cloning calls this to get a blank instance of the same closed type and then
        /// copies property values into it.
        /// </summary>
        protected override Freezable CreateInstanceCore() => new DependencyFunc<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>();

        public Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult> Func
        {
            get => (Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>)this.GetValue(FuncProperty);
            set => this.SetValue(FuncProperty, value);
        }

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        /// <summary>
        /// When Func is null, baseValue passes through unchanged. Otherwise baseValue is ignored,
        /// so a direct assignment to Value is replaced by the delegate's result. An exception
        /// thrown by the delegate propagates out through the setter that triggered the update.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            Func<TArg1, TArg2, TArg3, TArg4, TArg5, TResult> func = this.Func;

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
                var arg5 = this.Arg5;
                return func(arg1, arg2, arg3, arg4, arg5);
            }
        }
    }
}
