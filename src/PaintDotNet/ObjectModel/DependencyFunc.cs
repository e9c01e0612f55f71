/*
 * Computes a dependency value from a delegate that takes no inputs. Because there are no arguments
 * to watch, Value is recomputed only when Func changes or when UpdateValue is called explicitly.
 * While Func is null, coercion returns the locally set Value.
 */
using System;
using System.Windows;
using DE = System.Runtime.ExceptionServices.ExceptionDispatchInfo;

namespace PaintDotNet.ObjectModel
{

    internal abstract class DependencyFunc<TResult>
        : DependencyValue<TResult>
    {
        public static readonly DependencyProperty FuncProperty =
            DependencyProperty.Register(nameof(Func),
                                        typeof(Func<TResult>),
                                        typeof(DependencyFunc<TResult>),
                                        new PropertyMetadata(
                                            null,
                                            (dO, e) => ((DependencyFunc<TResult>)dO).FuncPropertyChanged(e)
                                            )
                                        );

        public DependencyFunc()
        {
        }

        /// <summary>
        /// Setting Func here fires its change callback when func is non-null, so the delegate is
        /// invoked once during construction.
        /// </summary>
        public DependencyFunc(Func<TResult> func)
        {
            this.Func = func;
        }

        public Func<TResult> Func
        {
            get => (Func<TResult>)this.GetValue(FuncProperty);
            set => this.SetValue(FuncProperty, value);
        }

        private void FuncPropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        /// <summary>
        /// The delegate runs on every coercion, so a delegate that returns a new value each time
        /// changes Value on each UpdateValue call.
        /// </summary>
        protected override object CoerceValueProperty(object baseValue)
        {
            Func<TResult> t = this.Func;

            if (t is null)
            {
                return baseValue;
            }
            else
            {
                return t();
            }
        }
    }
}
