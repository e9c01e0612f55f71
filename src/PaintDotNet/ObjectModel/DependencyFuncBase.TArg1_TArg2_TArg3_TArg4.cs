/*
 * Extends the three-argument base with a fourth argument stored as a dependency property. Changing
 * Arg4 reruns coercion through UpdateValue, so a derived func's result follows its inputs.
 * ArgProperties gives the four argument properties in order.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TResult>
    {
        protected DependencyFuncBase()
        {
        }

        public TArg4 Arg4
        {
            get => (TArg4)GetValue(Arg4Property);
            set => SetValue(Arg4Property, value);
        }

        public static readonly DependencyProperty Arg4Property =
            DependencyProperty.Register(nameof(Arg4),
                typeof(TArg4),
                typeof(DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>),
                new PropertyMetadata(default(TArg4),
                    (s, e) => ((DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>)s).Arg4PropertyChanged(e)));

        /// <summary>
        /// Re-coercion recomputes Value from the current arguments, so a change here is reflected
        /// in the result at once.
        /// </summary>
        private void Arg4PropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        public override System.Collections.Generic.IList<DependencyProperty> ArgProperties =>
            argProperties;

        /// <summary>
        /// Built once per closed generic type and shared by all its instances; Arg4Property has to
        /// be declared earlier in the class or it would be read as null here.
        /// </summary>
        private static readonly System.Collections.Generic.IList<DependencyProperty> argProperties =
            new System.Collections.ObjectModel.ReadOnlyCollection<DependencyProperty>(
                new DependencyProperty[]
                {
                    Arg1Property,
                    Arg2Property,
                    Arg3Property,
                    Arg4Property
                });
    }
}
