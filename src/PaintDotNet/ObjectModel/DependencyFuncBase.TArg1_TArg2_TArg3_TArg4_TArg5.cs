/*
 * Extends the four-argument base with a fifth argument stored as a dependency property. Changing
 * Arg5 calls UpdateValue, which coerces Value again so a derived func recomputes it from the
 * current arguments. ArgProperties returns a read-only list of the five argument properties in
 * order.
 */
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>
        : DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TResult>
    {
        protected DependencyFuncBase()
        {
        }

        public TArg5 Arg5
        {
            get => (TArg5)GetValue(Arg5Property);
            set => SetValue(Arg5Property, value);
        }

        /// <summary>
        /// Until Arg5 is set it reads as default(TArg5), which is what a derived func receives in
        /// that position.
        /// </summary>
        public static readonly DependencyProperty Arg5Property =
            DependencyProperty.Register(nameof(Arg5),
                typeof(TArg5),
                typeof(DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>),
                new PropertyMetadata(default(TArg5),
                    (s, e) => ((DependencyFuncBase<TArg1, TArg2, TArg3, TArg4, TArg5, TResult>)s).Arg5PropertyChanged(e)));

        private void Arg5PropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        public override System.Collections.Generic.IList<DependencyProperty> ArgProperties =>
            argProperties;

        /// <summary>
        /// Arg5Property is declared above this field because static fields initialize in source
        /// order; otherwise the last entry would be null.
        /// </summary>
        private static readonly System.Collections.Generic.IList<DependencyProperty> argProperties =
            new System.Collections.ObjectModel.ReadOnlyCollection<DependencyProperty>(
                new DependencyProperty[]
                {
                    Arg1Property,
                    Arg2Property,
                    Arg3Property,
                    Arg4Property,
                    Arg5Property
                });
    }
}
