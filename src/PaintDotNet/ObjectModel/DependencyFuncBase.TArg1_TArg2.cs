/*
 * Extends the one-argument function base with a second bound argument. A change to Arg2Property
 * calls UpdateValue just as Arg1 does, and ArgProperties lists both properties so that
 * GetArgProperty(2) finds Arg2Property.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyFuncBase<TArg1, TArg2, TResult>
        : DependencyFuncBase<TArg1, TResult>
    {
        protected DependencyFuncBase()
            : base()
        {
        }

        public TArg2 Arg2
        {
            get => (TArg2)this.GetValue(Arg2Property);
            set => this.SetValue(Arg2Property, value);
        }

        public static readonly DependencyProperty Arg2Property =
            DependencyProperty.Register(
                nameof(Arg2),
                typeof(TArg2),
                typeof(DependencyFuncBase<TArg1, TArg2, TResult>),
                new PropertyMetadata(default(TArg2),
                                     (DependencyObject s, DependencyPropertyChangedEventArgs e) => ((DependencyFuncBase<TArg1, TArg2, TResult>)s).Arg2PropertyChanged(e)));

        private void Arg2PropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        /// <summary>
        /// Declared after Arg2Property because static initializers run in text order, so
        /// Arg2Property is already registered here; Arg1Property comes from the base class's own
        /// static setup.
        /// </summary>
        private static readonly IList<DependencyProperty> argProperties =
            new ReadOnlyCollection<DependencyProperty>([Arg1Property, Arg2Property]);

        public override IList<DependencyProperty> ArgProperties => argProperties;
    }
}
