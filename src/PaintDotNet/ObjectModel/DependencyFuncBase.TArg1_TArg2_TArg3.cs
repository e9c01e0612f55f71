/*
 * Extends the two-argument base with a third argument stored as a dependency property. Changing
 * Arg3 calls UpdateValue, which re-coerces Value so a derived func recomputes its result.
 * ArgProperties lists all three argument properties in order.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyFuncBase<TArg1, TArg2, TArg3, TResult>
        : DependencyFuncBase<TArg1, TArg2, TResult>
    {
        protected DependencyFuncBase()
        {
        }

        public TArg3 Arg3
        {
            get => (TArg3)GetValue(Arg3Property);
            set => SetValue(Arg3Property, value);
        }

        /// <summary>
        /// The default is default(TArg3), so until Arg3 is set a derived func receives that default
        /// as its third argument.
        /// </summary>
        public static readonly DependencyProperty Arg3Property =
            DependencyProperty.Register(nameof(Arg3),
                typeof(TArg3),
                typeof(DependencyFuncBase<TArg1, TArg2, TArg3, TResult>),
                new PropertyMetadata(default(TArg3),
                    (s, e) => ((DependencyFuncBase<TArg1, TArg2, TArg3, TResult>)s).Arg3PropertyChanged(e)));

        private void Arg3PropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        public override System.Collections.Generic.IList<DependencyProperty> ArgProperties =>
            argProperties;

        /// <summary>
        /// This must stay below Arg3Property because static initializers run in textual order;
        /// moved above it, the array would hold null for Arg3.
        /// </summary>
        private static readonly System.Collections.Generic.IList<DependencyProperty> argProperties =
            new System.Collections.ObjectModel.ReadOnlyCollection<DependencyProperty>(
                new DependencyProperty[]
                {
                    Arg1Property,
                    Arg2Property,
                    Arg3Property
                });
    } // DependencyFuncBase<TArg1, TArg2, TArg3>
} // PaintDotNet.ObjectModel
