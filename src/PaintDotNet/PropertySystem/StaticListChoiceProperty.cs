using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A property whose value is one of a fixed list of choices (often the values of an enum).
    /// </summary>
    public sealed class StaticListChoiceProperty
        : Property<object>
    {
        private readonly object[] valueChoices;

        /// <summary>
        /// A copy of the choices, in their order.
        /// </summary>
        public object[] ValueChoices => (object[])this.valueChoices.Clone();

        public StaticListChoiceProperty(object name, object[] choices)
            : this(name, choices, 0)
        {
        }

        public StaticListChoiceProperty(object name, object[] choices, int defaultChoiceIndex)
            : this(name, choices, defaultChoiceIndex, false)
        {
        }

        public StaticListChoiceProperty(object name, object[] choices, int defaultChoiceIndex, bool readOnly)
            : this(name, choices, defaultChoiceIndex, readOnly, DefaultValueValidationFailureResult)
        {
        }

        public StaticListChoiceProperty(object name, object[] choices, int defaultChoiceIndex, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, GetDefaultChoice(choices, defaultChoiceIndex), readOnly, vvfResult)
        {
            this.valueChoices = (object[])choices.Clone();
        }

        private StaticListChoiceProperty(StaticListChoiceProperty copyMe, StaticListChoiceProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
            this.valueChoices = copyMe.valueChoices;
        }

        private static object GetDefaultChoice(object[] choices, int defaultChoiceIndex)
        {
            ArgumentNullException.ThrowIfNull(choices);

            if (choices.Length == 0)
            {
                throw new ArgumentException("There must be at least one choice", nameof(choices));
            }

            if (defaultChoiceIndex < 0 || defaultChoiceIndex >= choices.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(defaultChoiceIndex));
            }

            return choices[defaultChoiceIndex];
        }

        /// <summary>
        /// Every value of TEnum, in the enum's order, with defaultValue chosen.
        /// </summary>
        public static StaticListChoiceProperty CreateForEnum<TEnum>(object name, TEnum defaultValue, bool readOnly = false)
            where TEnum : struct, Enum
        {
            object[] choices = Enum.GetValues<TEnum>().Cast<object>().ToArray();
            int defaultChoiceIndex = Array.IndexOf(choices, defaultValue);
            return new StaticListChoiceProperty(name, choices, defaultChoiceIndex, readOnly);
        }

        /// <summary>
        /// The same, for callers that say whether the enum's values are shown by localized display
        /// names: that is a matter of the control that shows them (its value display names); the
        /// property holds the same choices either way.
        /// </summary>
        public static StaticListChoiceProperty CreateForEnum<TEnum>(object name, TEnum defaultChoice, bool valuesAreLocalized, bool readOnly = false)
            where TEnum : struct, Enum
        {
            return CreateForEnum(name, defaultChoice, readOnly);
        }

        public override Property Clone() => new StaticListChoiceProperty(this, this);

        protected override bool OnValidateNewValueT(object newValue)
        {
            return this.valueChoices.Contains(newValue);
        }

        /// <summary>
        /// A value that is not one of the choices cannot be brought near one, so the default is
        /// used.
        /// </summary>
        protected override object OnClampNewValueT(object newValue)
        {
            return this.DefaultValue;
        }

        /// <summary>
        /// Stored as the choice's text (an enum value's name) and read back by matching that text.
        /// </summary>
        internal override void SetValueFromString(string value)
        {
            foreach (object choice in this.valueChoices)
            {
                if (string.Equals(Convert.ToString(choice, System.Globalization.CultureInfo.InvariantCulture), value, StringComparison.Ordinal))
                {
                    this.Value = choice;
                    return;
                }
            }

            throw new ArgumentException($"'{value}' is not one of the choices of the property '{this.Name}'", nameof(value));
        }
    }
}
