/*
 * A chain of abstract generic bases for a DependencyValue<TResult> that is computed from one to
 * three argument dependency properties. Each level registers one ArgN property whose change
 * callback calls UpdateValue. Each level also overrides ArgProperties with a read-only list that
 * includes the inherited arguments. SetArgInput binds an argument, chosen by its 1-based ordinal,
 * one-way to a source path, optionally through a conversion function.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyFuncBase<
        TArg1,
        TResult>
        : DependencyValue<TResult>
    {
        protected DependencyFuncBase()
            : base()
        {
        }

        /// <summary>
        /// Builds the path from the name of the source's value property, so the argument follows
        /// that DependencyValue's current value.
        /// </summary>
        public void SetArgInput<T>(int argOrdinal, DependencyValue<T> source)
        {
            SetArgInput(
                argOrdinal,
                source,
                new PropertyPath(source.GetValueProperty().Name));
        }

        public void SetArgInput(int argOrdinal, object sourceObject, PropertyPath sourcePath)
        {
            this.SetBinding(
                GetArgProperty(argOrdinal),
                sourceObject,
                sourcePath,
                BindingMode.OneWay);
        }

        /// <summary>
        /// convertFn turns each source value into the argument's type before it is stored.
        /// </summary>
        public void SetArgInput<TSource, TTarget>(int argOrdinal, object sourceObject, PropertyPath sourcePath, Func<TSource, TTarget> convertFn)
        {
            this.SetBinding(
                GetArgProperty(argOrdinal),
                sourceObject,
                sourcePath,
                BindingMode.OneWay,
                convertFn);
        }

        /// <summary>
        /// The owner type is the closed generic type, so each distinct combination of type
        /// arguments registers its own Arg1 property. The default value is default(TArg1).
        /// </summary>
        public static readonly DependencyProperty Arg1Property = DependencyProperty.Register(
                "Arg1",
                typeof(TArg1),
                typeof(DependencyFuncBase<TArg1, TResult>),
                new PropertyMetadata(
                    default(TArg1),
                    (s, e) => ((DependencyFuncBase<TArg1, TResult>)s).Arg1PropertyChanged(e)));

        public TArg1 Arg1
        {
            get
            {
                return (TArg1)GetValue(Arg1Property);
            }

            set
            {
                SetValue(Arg1Property, value);
            }
        }

        private void Arg1PropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        /// <summary>
        /// Maps ordinals to properties for this level: ordinal 1 is index 0. Each deeper level
        /// hides this list with a longer list of its own.
        /// </summary>
        private static readonly IList<DependencyProperty> argProperties = new ReadOnlyCollection<DependencyProperty>(new DependencyProperty[]
        {
            Arg1Property,
        });

        public virtual IList<DependencyProperty> ArgProperties
        {
            get
            {
                return argProperties;
            }
        }

        /// <summary>
        /// GetArgProperty(2) on a two-argument instance reads ArgProperties[1], which is
        /// Arg2Property. An ordinal of 0, or one past the argument count, fails in the list
        /// indexer.
        /// </summary>
        public DependencyProperty GetArgProperty(int argOrdinal)
        {
            return this.ArgProperties[argOrdinal - 1];
        }
    }

    internal abstract class DependencyFuncBase<
        TArg1,
        TArg2,
        TResult>
        : DependencyFuncBase<TArg1, TResult>
    {
        protected DependencyFuncBase()
            : base()
        {
        }

        /// <summary>
        /// Registered like Arg1Property, but owned by the two-argument type; its change also calls
        /// UpdateValue.
        /// </summary>
        public static readonly DependencyProperty Arg2Property = DependencyProperty.Register(
                "Arg2",
                typeof(TArg2),
                typeof(DependencyFuncBase<TArg1, TArg2, TResult>),
                new PropertyMetadata(
                    default(TArg2),
                    (s, e) => ((DependencyFuncBase<TArg1, TArg2, TResult>)s).Arg2PropertyChanged(e)));

        public TArg2 Arg2
        {
            get
            {
                return (TArg2)GetValue(Arg2Property);
            }

            set
            {
                SetValue(Arg2Property, value);
            }
        }

        private void Arg2PropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        private static readonly IList<DependencyProperty> argProperties = new ReadOnlyCollection<DependencyProperty>(new DependencyProperty[]
        {
            Arg1Property,
            Arg2Property,
        });

        /// <summary>
        /// Overrides the base list so that ordinal 2 resolves at this level.
        /// </summary>
        public override IList<DependencyProperty> ArgProperties
        {
            get
            {
                return argProperties;
            }
        }
    }

    internal abstract class DependencyFuncBase<
        TArg1,
        TArg2,
        TArg3,
        TResult>
        : DependencyFuncBase<TArg1, TArg2, TResult>
    {
        protected DependencyFuncBase()
            : base()
        {
        }

        /// <summary>
        /// Owned by the three-argument type; on this type, ordinals 1 to 3 resolve through the list
        /// that follows.
        /// </summary>
        public static readonly DependencyProperty Arg3Property = DependencyProperty.Register(
                "Arg3",
                typeof(TArg3),
                typeof(DependencyFuncBase<TArg1, TArg2, TArg3, TResult>),
                new PropertyMetadata(
                    default(TArg3),
                    (s, e) => ((DependencyFuncBase<TArg1, TArg2, TArg3, TResult>)s).Arg3PropertyChanged(e)));

        public TArg3 Arg3
        {
            get
            {
                return (TArg3)GetValue(Arg3Property);
            }

            set
            {
                SetValue(Arg3Property, value);
            }
        }

        private void Arg3PropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateValue();
        }

        private static readonly IList<DependencyProperty> argProperties = new ReadOnlyCollection<DependencyProperty>(new DependencyProperty[]
        {
            Arg1Property,
            Arg2Property,
            Arg3Property,
        });

        public override IList<DependencyProperty> ArgProperties
        {
            get
            {
                return argProperties;
            }
        }
    }
}
