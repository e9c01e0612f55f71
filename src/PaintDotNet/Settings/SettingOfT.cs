/*
 * Gives a setting typed access to a value that the base class Setting stores as object. Reads cast
 * the stored object back to T. Validation and equality go through sealed overrides that pass
 * non-null T values on to typed virtuals, which subclasses override. The base's untyped change
 * callback is raised again here as ValueChangedT with typed old and new values.
 */
using PaintDotNet.AppModel;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// A setting whose value is a T.
    /// </summary>
    internal abstract class Setting<T>
        : Setting,
          ISetting<T>
    {
        protected Setting(string path, SettingScope scope, T defaultValue, SettingConverter converter)
            : base(path, scope, typeof(T), defaultValue, converter)
        {
        }

        protected Setting(string path, SettingScope scope, Lazy<object?> defaultValueLazy, SettingConverter converter)
            : base(path, scope, typeof(T), defaultValueLazy, converter)
        {
        }

        public new T DefaultValue => (T)base.DefaultValue!;

        public new T Value
        {
            get => (T)base.Value!;
            set => base.Value = value;
        }

        /// <summary>
        /// Raised after the value changes, with the old and new values.
        /// </summary>
        public event EventHandler<SettingValueChangedEventArgs<T>>? ValueChangedT;

        private protected sealed override bool OnValidateValue(object? potentialValue)
        {
            if (potentialValue is T t)
            {
                return OnValidateValueT(t);
            }

            // A null is accepted only when T can hold null and OnValidateValueT(null) agrees. For
            // T = int, default(T) is 0, so null fails before any call. For T = string, the call
            // runs, and the default override rejects null.
            return potentialValue is null && default(T) is null && OnValidateValueT(default!);
        }

        /// <summary>
        /// By default every non-null T is valid.
        /// </summary>
        protected virtual bool OnValidateValueT(T potentialValue) => potentialValue is not null;

        private protected sealed override bool AreValuesEqual(object? value1, object? value2)
        {
            if (value1 is T t1 && value2 is T t2)
            {
                return AreValuesEqualT(t1, t2);
            }

            // Two nulls compare equal. A null and a T, or any value that is not a T, compare
            // unequal, so the typed comparer is skipped.
            return value1 is null && value2 is null;
        }

        protected virtual bool AreValuesEqualT(T value1, T value2) => EqualityComparer<T>.Default.Equals(value1, value2);

        private protected sealed override void RaiseValueChangedT(object? oldValue, object? newValue)
        {
            ValueChangedT?.Invoke(this, new SettingValueChangedEventArgs<T>((T)oldValue!, (T)newValue!));
        }
    }
}
