/*
 * A text property with a per-instance length limit, which defaults to MaxMaxLength characters. The
 * constructor refuses a null default, a negative limit and a default longer than the limit.
 * Validation then rejects null and over-long text, and clamping turns those into the empty string
 * or a prefix of MaxLength characters.
 */
using System;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A text property whose length is limited to MaxLength characters. Null is not a valid value.
    /// </summary>
    public sealed class StringProperty
        : Property<string>
    {
        /// <summary>
        /// The longest text allowed when none is given.
        /// </summary>
        public const int MaxMaxLength = 32767;

        private readonly int maxLength;

        public int MaxLength => this.maxLength;

        public StringProperty(object name)
            : this(name, string.Empty)
        {
        }

        public StringProperty(object name, string defaultValue)
            : this(name, defaultValue, MaxMaxLength)
        {
        }

        public StringProperty(object name, string defaultValue, int maxLength)
            : this(name, defaultValue, maxLength, false)
        {
        }

        public StringProperty(object name, string defaultValue, int maxLength, bool readOnly)
            : this(name, defaultValue, maxLength, readOnly, DefaultValueValidationFailureResult)
        {
        }

        public StringProperty(object name, string defaultValue, int maxLength, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, defaultValue, readOnly, vvfResult)
        {
            ArgumentNullException.ThrowIfNull(defaultValue);
            // A limit of zero is allowed and admits only the empty string.
            ArgumentOutOfRangeException.ThrowIfNegative(maxLength);

            if (defaultValue.Length > maxLength)
            {
                throw new ArgumentOutOfRangeException(nameof(defaultValue), "defaultValue is longer than maxLength");
            }

            this.maxLength = maxLength;
        }

        private StringProperty(StringProperty copyMe, StringProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
            // The limit is copied so a clone accepts exactly the same lengths.
            this.maxLength = copyMe.maxLength;
        }

        public override Property Clone() => new StringProperty(this, this);

        protected override bool OnValidateNewValueT(string newValue)
        {
            // Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
            // uses two of the allowed length.
            return newValue is not null && newValue.Length <= this.maxLength;
        }

        /// <summary>
        /// Null becomes the empty string and a long text is cut to MaxLength.
        /// </summary>
        protected override string OnClampNewValueT(string newValue)
        {
            if (newValue is null)
            {
                return string.Empty;
            }

            // With MaxLength 5, "abcdefg" becomes "abcde"; text of 5 or fewer characters is
            // returned unchanged.
            return newValue.Length > this.maxLength ? newValue.Substring(0, this.maxLength) : newValue;
        }
    }
}
