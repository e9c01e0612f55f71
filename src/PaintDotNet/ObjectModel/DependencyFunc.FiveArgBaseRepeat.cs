/*
 * Adds a fifth input, Arg5, to the four-argument function base and stores it as a dependency
 * property. WPF calls the change callback only when Arg5 actually changes; the callback then calls
 * UpdateValue, so the derived class recomputes Value. ArgProperties reports all five input
 * properties in argument order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>
    {
        public static readonly DependencyProperty Arg5Property =
            DependencyProperty.Register(
                nameof(Arg5),
                typeof(TArg5),
                typeof(DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>),
                new PropertyMetadata(
                    default(TArg5),
                    (dO, e) => ((DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>) dO).Arg5PropertyChanged(e)
                    )
                );

        /// <summary>
        /// Arg5Property must stay declared above this field, because static initializers run in
        /// textual order and moving it below would put null in the list. Index 0 holds Arg1Property
        /// and index 4 holds Arg5Property.
        /// </summary>
        private static readonly IList<DependencyProperty> argProperties = new ReadOnlyCollection<DependencyProperty>(new DependencyProperty[] { Arg1Property, Arg2Property, Arg3Property, Arg4Property, Arg5Property });

        protected DependencyFuncBase()
        {
        }

        public TArg5 Arg5
        {
            get => (TArg5)this.GetValue(Arg5Property);
            set => this.SetValue(Arg5Property, value);
        }

        private void Arg5PropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        public override IList<DependencyProperty> ArgProperties => argProperties;
    }
}
