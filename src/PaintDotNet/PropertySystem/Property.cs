using System;
using System.Globalization;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A named, typed value with a default, a read-only flag and a rule for invalid values. Effects,
    /// file types and settings pages describe their options with these, and IndirectUI builds the
    /// controls for them.
    /// </summary>
    public abstract class Property
        : ICloneable
    {
        private readonly string name;
        private readonly Type valueType;
        private readonly object? defaultValue;
        private readonly ValueValidationFailureResult vvfResult;
        private object? value;
        private bool readOnly;
        private int writableCount;
        private int eventsSuppressedCount;

        /// <summary>
        /// The rule used when a constructor is not given one: invalid values are clamped.
        /// </summary>
        protected static ValueValidationFailureResult DefaultValueValidationFailureResult => ValueValidationFailureResult.Clamp;

        internal Property(object name, Type valueType, object? defaultValue, bool readOnly, ValueValidationFailureResult vvfResult)
        {
            ArgumentNullException.ThrowIfNull(name);
            ArgumentNullException.ThrowIfNull(valueType);

            this.name = name as string ?? name.ToString()!;
            this.valueType = valueType;
            this.defaultValue = defaultValue;
            this.value = defaultValue;
            this.readOnly = readOnly;
            this.vvfResult = vvfResult;
        }

        /// <summary>
        /// The name is given as a string or as an enum value (its name is used).
        /// </summary>
        public string Name => this.name;

        public Type ValueType => this.valueType;

        public object? DefaultValue => this.defaultValue;

        public ValueValidationFailureResult ValueValidationFailureResult => this.vvfResult;

        /// <summary>
        /// Setting a read-only property throws ReadOnlyException. An invalid value is ignored,
        /// clamped or refused with ArgumentOutOfRangeException, as ValueValidationFailureResult says.
        /// ValueChanged is raised only when the value actually changes.
        /// </summary>
        public object? Value
        {
            get => this.value;
            set => SetValueCore(value);
        }

        public bool ReadOnly
        {
            get => this.readOnly;

            set
            {
                if (this.readOnly != value)
                {
                    this.readOnly = value;
                    OnReadOnlyChanged();
                }
            }
        }

        private EventHandler? valueChanged;
        private EventHandler? readOnlyChanged;
        private int eventAddMoratoriumCount;

        /// <summary>
        /// Adding a handler during an event-add moratorium (PropertyCollection.BeginEventAddMoratorium)
        /// throws InvalidOperationException; removing one is always allowed.
        /// </summary>
        public event EventHandler? ValueChanged
        {
            add
            {
                VerifyNoEventAddMoratorium();
                this.valueChanged += value;
            }

            remove => this.valueChanged -= value;
        }

        public event EventHandler? ReadOnlyChanged
        {
            add
            {
                VerifyNoEventAddMoratorium();
                this.readOnlyChanged += value;
            }

            remove => this.readOnlyChanged -= value;
        }

        internal void EnterEventAddMoratorium() => ++this.eventAddMoratoriumCount;

        internal void ExitEventAddMoratorium() => --this.eventAddMoratoriumCount;

        private void VerifyNoEventAddMoratorium()
        {
            if (this.eventAddMoratoriumCount > 0)
            {
                throw new InvalidOperationException($"Event handlers cannot be added to the property '{this.name}' now");
            }
        }

        public abstract Property Clone();

        object ICloneable.Clone() => Clone();

        public bool IsValueValid(object? potentialValue) => ValidateNewValue(potentialValue);

        /// <summary>
        /// For copy constructors: takes a value that the original already validated, without
        /// validation (the subclass's range or choices are not yet set while the base constructor
        /// runs) and without events.
        /// </summary>
        private protected void InitializeValue(object? value)
        {
            this.value = value;
        }

        /// <summary>
        /// Lets code that owns the property change its value while it is read-only (for example the
        /// rules of a collection, or a control writing back UI state). With raiseEvents false, the
        /// changes made in the scope raise no ValueChanged.
        /// </summary>
        public IDisposable InternalUseAsWritable(bool raiseEvents = true)
        {
            ++this.writableCount;

            if (!raiseEvents)
            {
                ++this.eventsSuppressedCount;
            }

            return new WritableScope(this, raiseEvents);
        }

        private sealed class WritableScope
            : IDisposable
        {
            private Property? owner;
            private readonly bool raiseEvents;

            public WritableScope(Property owner, bool raiseEvents)
            {
                this.owner = owner;
                this.raiseEvents = raiseEvents;
            }

            public void Dispose()
            {
                Property? p = this.owner;
                this.owner = null;

                if (p is not null)
                {
                    --p.writableCount;

                    if (!this.raiseEvents)
                    {
                        --p.eventsSuppressedCount;
                    }
                }
            }
        }

        private void SetValueCore(object? newValue)
        {
            if (this.readOnly && this.writableCount == 0)
            {
                throw new ReadOnlyException($"The property '{this.name}' is read-only");
            }

            object? acceptedValue = newValue;

            if (!ValidateNewValue(newValue))
            {
                switch (this.vvfResult)
                {
                    case ValueValidationFailureResult.Ignore:
                        return;

                    case ValueValidationFailureResult.Clamp:
                        acceptedValue = ClampNewValue(newValue);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(newValue), newValue, $"The value is not valid for the property '{this.name}'");
                }
            }

            if (!Equals(this.value, acceptedValue))
            {
                this.value = acceptedValue;
                OnValueChanged();
            }
        }

        /// <summary>
        /// Checks the type and then the subclass's own rule (range, choices, length...).
        /// </summary>
        protected abstract bool ValidateNewValue(object? newValue);

        /// <summary>
        /// Brings an invalid value to the nearest valid one; called only for the Clamp rule.
        /// </summary>
        protected abstract object? ClampNewValue(object? newValue);

        protected virtual void OnValueChanged()
        {
            if (this.eventsSuppressedCount == 0)
            {
                this.valueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void OnReadOnlyChanged()
        {
            this.readOnlyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Whether the value can be saved as text and read back (effect settings are kept this way).
        /// </summary>
        internal virtual bool SupportsGetSetViaString => true;

        internal virtual string GetStringFromValue()
        {
            return Convert.ToString(this.value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        internal virtual void SetValueFromString(string value)
        {
            object? parsed;

            if (this.valueType.IsEnum)
            {
                parsed = Enum.Parse(this.valueType, value);
            }
            else if (this.valueType == typeof(string))
            {
                parsed = value;
            }
            else
            {
                parsed = Convert.ChangeType(value, this.valueType, CultureInfo.InvariantCulture);
            }

            this.Value = parsed;
        }

        public override string ToString() => $"{this.name} = {this.value}";
    }
}
