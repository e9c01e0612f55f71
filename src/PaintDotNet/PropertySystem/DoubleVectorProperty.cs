/*
 * A property holding a two-component double vector inside an inclusive box, with each component
 * checked and clamped on its own. The constructor refuses an inverted box and a default outside
 * it, and clones keep the same box. As text, the value is Vector2Double's own invariant-culture
 * ToString, read back by Vector2Double.Parse.
 */
using PaintDotNet.Rendering;
using System;
using System.Globalization;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A two-component vector (an offset or a centre) within the box [MinValue, MaxValue], each
    /// component clamped on its own.
    /// </summary>
    public sealed class DoubleVectorProperty
        : Property<Vector2Double>
    {
        private readonly Vector2Double minValue;
        private readonly Vector2Double maxValue;

        public Vector2Double MinValue => this.minValue;

        public Vector2Double MaxValue => this.maxValue;

        public DoubleVectorProperty(object name, Vector2Double defaultValue, Vector2Double minValue, Vector2Double maxValue)
            : this(name, defaultValue, minValue, maxValue, false)
        {
        }

        public DoubleVectorProperty(object name, Vector2Double defaultValue, Vector2Double minValue, Vector2Double maxValue, bool readOnly)
            : this(name, defaultValue, minValue, maxValue, readOnly, DefaultValueValidationFailureResult)
        {
        }

        public DoubleVectorProperty(object name, Vector2Double defaultValue, Vector2Double minValue, Vector2Double maxValue, bool readOnly, ValueValidationFailureResult vvfResult)
            : base(name, defaultValue, readOnly, vvfResult)
        {
            // Bounds are compared per component; equal bounds fix that component to one value.
            if (minValue.X > maxValue.X || minValue.Y > maxValue.Y)
            {
                throw new ArgumentOutOfRangeException(nameof(minValue), "minValue must be less than or equal to maxValue in each component");
            }

            this.minValue = minValue;
            this.maxValue = maxValue;

            // This runs after the fields are set because OnValidateNewValueT reads them; the
            // default is checked by the same rule as any later value.
            if (!OnValidateNewValueT(defaultValue))
            {
                throw new ArgumentOutOfRangeException(nameof(defaultValue), "defaultValue must be within [minValue, maxValue]");
            }
        }

        private DoubleVectorProperty(DoubleVectorProperty copyMe, DoubleVectorProperty sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
            this.minValue = copyMe.minValue;
            this.maxValue = copyMe.maxValue;
        }

        public override Property Clone() => new DoubleVectorProperty(this, this);

        protected override bool OnValidateNewValueT(Vector2Double newValue)
        {
            return newValue.X >= this.minValue.X && newValue.X <= this.maxValue.X
                && newValue.Y >= this.minValue.Y && newValue.Y <= this.maxValue.Y;
        }

        protected override Vector2Double OnClampNewValueT(Vector2Double newValue)
        {
            // With bounds (0,0) to (10,5), the value (12, -3) clamps to (10, 0); components
            // already in range are unchanged.
            return new Vector2Double(
                Math.Clamp(newValue.X, this.minValue.X, this.maxValue.X),
                Math.Clamp(newValue.Y, this.minValue.Y, this.maxValue.Y));
        }

        /// <summary>
        /// The invariant culture keeps the decimal separator fixed, so text written under one user
        /// culture parses back under another.
        /// </summary>
        internal override string GetStringFromValue() => this.Value.ToString(null, CultureInfo.InvariantCulture);

        internal override void SetValueFromString(string value)
        {
            // Parse uses the same invariant culture as GetStringFromValue, so a written value
            // reads back.
            this.Value = Vector2Double.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
