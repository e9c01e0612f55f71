/*
 * A property holding a three-component double vector, each component confined to its own inclusive
 * range. The constructor checks the range and then the default with the same per-component test
 * used for later values, and clamping forces each component into range separately. As text, the
 * value is three comma-separated invariant-culture numbers that SetValueFromString reads back.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// A three-component vector (such as roll, direction and angle) within the box
    /// [MinValue, MaxValue], each component clamped on its own.
    /// </summary>
    public sealed class DoubleVector3Property
        : Property<Vector3Double>
    {
        private readonly Vector3Double minValue;
        private readonly Vector3Double maxValue;

        public Vector3Double MinValue => this.minValue;

        public Vector3Double MaxValue => this.maxValue;

        public DoubleVector3Property(object name, Vector3Double defaultValue, Vector3Double minValue, Vector3Double maxValue)
            : this(name, defaultValue, minValue, maxValue, false)
        {
        }

        public DoubleVector3Property(object name, Vector3Double defaultValue, Vector3Double minValue, Vector3Double maxValue, bool readOnly)
            : base(name, defaultValue, readOnly, DefaultValueValidationFailureResult)
        {
            // A box with any inverted component is refused before the range is stored; equal
            // bounds are allowed and pin that component to one value.
            if (minValue.X > maxValue.X || minValue.Y > maxValue.Y || minValue.Z > maxValue.Z)
            {
                throw new ArgumentOutOfRangeException(nameof(minValue), "minValue must be less than or equal to maxValue in each component");
            }

            this.minValue = minValue;
            this.maxValue = maxValue;

            // The range fields must be set before this check, since OnValidateNewValueT reads
            // them.
            if (!OnValidateNewValueT(defaultValue))
            {
                throw new ArgumentOutOfRangeException(nameof(defaultValue), "defaultValue must be within [minValue, maxValue]");
            }
        }

        private DoubleVector3Property(DoubleVector3Property copyMe, DoubleVector3Property sentinelNotUsed)
            : base(copyMe, sentinelNotUsed)
        {
            // The range is copied along with the base state so a clone validates and clamps the
            // same way.
            this.minValue = copyMe.minValue;
            this.maxValue = copyMe.maxValue;
        }

        public override Property Clone() => new DoubleVector3Property(this, this);

        protected override bool OnValidateNewValueT(Vector3Double newValue)
        {
            return newValue.X >= this.minValue.X && newValue.X <= this.maxValue.X
                && newValue.Y >= this.minValue.Y && newValue.Y <= this.maxValue.Y
                && newValue.Z >= this.minValue.Z && newValue.Z <= this.maxValue.Z;
        }

        protected override Vector3Double OnClampNewValueT(Vector3Double newValue)
        {
            // With bounds (0,0,0) to (1,1,1), the value (2, -1, 0.5) clamps to (1, 0, 0.5).
            return new Vector3Double(
                Math.Clamp(newValue.X, this.minValue.X, this.maxValue.X),
                Math.Clamp(newValue.Y, this.minValue.Y, this.maxValue.Y),
                Math.Clamp(newValue.Z, this.minValue.Z, this.maxValue.Z));
        }

        /// <summary>
        /// Kept as "x, y, z" in the invariant culture.
        /// </summary>
        internal override string GetStringFromValue()
        {
            Vector3Double v = this.Value;
            return string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{v.X}, {v.Y}, {v.Z}");
        }

        internal override void SetValueFromString(string value)
        {
            // Splitting on commas means a number written with a decimal comma adds a part and is
            // refused; "1.5, 2, 3" works, and the spaces left after splitting are accepted by
            // double.Parse.
            string[] parts = value.Split(',');

            if (parts.Length != 3)
            {
                throw new FormatException("Expected three comma-separated numbers");
            }

            var ci = System.Globalization.CultureInfo.InvariantCulture;
            // A part that is not a number makes double.Parse throw before Value is assigned.
            this.Value = new Vector3Double(double.Parse(parts[0], ci), double.Parse(parts[1], ci), double.Parse(parts[2], ci));
        }
    }
}
