using System;
using System.Collections.Generic;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A property whose value is a T. Subclasses give the validation and clamping of a T.
    /// </summary>
    public abstract class Property<T>
        : Property
    {
        protected Property(object name, T defaultValue, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, typeof(T), defaultValue, readOnly, vvfResult)
        {
        }

        /// <summary>
        /// Copy constructor: same name, default, read-only flag and failure rule, and the current
        /// value of copyMe. The second parameter only gives it a distinct signature.
        /// </summary>
        protected Property(Property<T> copyMe, Property<T> sentinelNotUsed)
            : base(copyMe.Name, typeof(T), copyMe.DefaultValue, false, copyMe.ValueValidationFailureResult)
        {
            InitializeValue(copyMe.Value);
            this.ReadOnly = copyMe.ReadOnly;
        }

        public new T DefaultValue => (T)base.DefaultValue!;

        public new T Value
        {
            get => (T)base.Value!;
            set => base.Value = value;
        }

        /// <summary>
        /// Raised with the new value after it changes; the untyped Property.ValueChanged is raised
        /// too.
        /// </summary>
        public new event ValueEventHandler<T>? ValueChanged;

        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            ValueChanged?.Invoke(this, new ValueEventArgs<T>(this.Value));
        }

        protected sealed override bool ValidateNewValue(object? newValue)
        {
            if (newValue is T t)
            {
                return OnValidateNewValueT(t);
            }

            // Null is a valid T only for reference and nullable types.
            return newValue is null && default(T) is null && OnValidateNewValueT(default!);
        }

        protected sealed override object? ClampNewValue(object? newValue)
        {
            if (newValue is T t)
            {
                return OnClampNewValueT(t);
            }

            if (newValue is null && default(T) is null)
            {
                return OnClampNewValueT(default!);
            }

            // A value of another type cannot be clamped into a T.
            throw new ArgumentException($"The property '{this.Name}' takes values of type {typeof(T).Name}, not {newValue?.GetType().Name ?? "null"}", nameof(newValue));
        }

        protected virtual bool OnValidateNewValueT(T newValue) => true;

        protected abstract T OnClampNewValueT(T newValue);
    }
}
