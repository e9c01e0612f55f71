/*
 * Base for a DependencyValue computed from bound arguments. Each argument is a dependency property
 * whose change calls UpdateValue, and SetArgInput binds an argument one way to a source so the
 * source's updates flow in. Arguments are numbered from 1, and subclasses add more by overriding
 * ArgProperties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyFuncBase<TArg1, TResult>
        : DependencyValue<TResult>
    {
        protected DependencyFuncBase()
            : base()
        {
        }

        public void SetArgInput<T>(int argOrdinal, DependencyValue<T> source)
        {
            // Binds to the source's own value property by its name, with no path parameters.
            this.SetArgInput(
                argOrdinal,
                source,
                new PropertyPath(source.GetValueProperty().Name, Array.Empty<object>()));
        }

        public void SetArgInput(int argOrdinal, object? sourceObject, PropertyPath sourcePath)
        {
            DependencyProperty argProp = this.GetArgProperty(argOrdinal);

            this.SetBinding(
                argProp,
                sourceObject,
                sourcePath,
                BindingMode.OneWay);
        }

        public void SetArgInput<TSource, TTarget>(int argOrdinal, object? sourceObject, PropertyPath sourcePath, Func<TSource?, TTarget?> convertFn)
        {
            DependencyProperty argProp = this.GetArgProperty(argOrdinal);

            this.SetBinding(
                argProp,
                sourceObject,
                sourcePath,
                BindingMode.OneWay,
                convertFn);
        }

        public TArg1 Arg1
        {
            get => (TArg1)this.GetValue(Arg1Property);
            set => this.SetValue(Arg1Property, value);
        }

        /// <summary>
        /// Registered on this generic type, so each closed TArg1/TResult pair has its own property.
        /// </summary>
        public static readonly DependencyProperty Arg1Property =
            DependencyProperty.Register(
                nameof(Arg1),
                typeof(TArg1),
                typeof(DependencyFuncBase<TArg1, TResult>),
                new PropertyMetadata(default(TArg1),
                                     (DependencyObject s, DependencyPropertyChangedEventArgs e) => ((DependencyFuncBase<TArg1, TResult>)s).Arg1PropertyChanged(e)));

        private void Arg1PropertyChanged(DependencyPropertyChangedEventArgs e) => this.UpdateValue();

        private static readonly IList<DependencyProperty> argProperties =
            new ReadOnlyCollection<DependencyProperty>([Arg1Property]);

        /// <summary>
        /// Virtual so that subclasses with more arguments return a longer list, which
        /// GetArgProperty indexes.
        /// </summary>
        public virtual IList<DependencyProperty> ArgProperties => argProperties;

        /// <summary>
        /// Ordinals are 1-based: 1 reads index 0 and gives Arg1Property, while 0 or anything above
        /// the count fails in the list indexer.
        /// </summary>
        [SuppressMessage(
            "Design",
            "CA1062:Validate arguments of public methods",
            Justification = "This method makes an important validation check via an array load which would implicitly throw when argOrdinal is out-of-bounds.")]
        public DependencyProperty GetArgProperty(int argOrdinal) => this.ArgProperties[argOrdinal - 1];
    }
}
