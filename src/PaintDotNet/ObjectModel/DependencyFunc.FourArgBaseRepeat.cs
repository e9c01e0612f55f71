/*
 * Adds a fourth input, Arg4, to the three-argument function base. Like the other inputs, Arg4 is a
 * dependency property whose change callback calls UpdateValue to recompute the result, and
 * ArgProperties lists Arg1 through Arg4 in order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TResult>
    {
        public static readonly DependencyProperty Arg4Property =
            DependencyProperty.Register(
                nameof(Arg4),
                typeof(TArg4),
                typeof(DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>),
                new PropertyMetadata(
                    default(TArg4),
                    (dO, e) => ((DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>)dO).Arg4PropertyChanged(e)
                    )
                );

        /// <summary>
        /// Arg4Property must be declared above this field, because static fields initialize in
        /// textual order. One read-only list exists per closed generic type, and the five-argument
        /// class replaces it with its own longer list.
        /// </summary>
        private static readonly IList<DependencyProperty> argProperties = new ReadOnlyCollection<DependencyProperty>(new DependencyProperty[] { Arg1Property, Arg2Property, Arg3Property, Arg4Property });

        protected DependencyFuncBase()
        {
        }

        public TArg4 Arg4
        {
            get => (TArg4)GetValue(Arg4Property);
            set => SetValue(Arg4Property, value);
        }

        private void Arg4PropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        public override IList<DependencyProperty> ArgProperties => argProperties;
    }
}
