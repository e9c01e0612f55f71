/*
 * Stores a color as hue in degrees from 0 to 360 and as saturation and value in percent from 0 to
 * 100, rejecting non-finite or out-of-range input in the constructor and setters. ToRgbColorF
 * converts it to an RgbColorF whose channels all lie between 0 and 1. The Obsolete attribute with
 * error set to true turns any use of the type into a compile error that names the replacement.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PaintDotNet
{
    /// <summary>
    /// Represents a color defined by the hue, saturation and value numbers,
    /// with floating point precision.
    /// </summary>
    [Obsolete("Use PaintDotNet.Imaging.ColorHsv96Float from PaintDotNet.Primitives.dll instead", true)]
    public struct HsvColorF
        : IEquatable<HsvColorF>
    {
        /// <summary>
        /// In degrees; 360 is accepted and treated as 0 by ToRgbColorF.
        /// </summary>
        private double hue;
        /// <summary>
        /// The Hue component of the HsvColor
        /// </summary>
        public double Hue
        {
            readonly get
            {
                return this.hue;
            }

            set
            {
                // Rejects NaN and infinities as well as values outside 0 to 360 before the field
                // changes.
                Validate.Begin()
                    .IsFinite(value, nameof(value))
                    .IsValueInRange(value, 0, 360, nameof(value))
                    .Check();

                this.hue = value;
            }
        }

        /// <summary>
        /// In percent rather than as a 0 to 1 fraction; ToRgbColorF divides it by 100.
        /// </summary>
        private double saturation;
        /// <summary>
        /// The Saturation component of the HsvColor
        /// </summary>
        public double Saturation
        {
            readonly get
            {
                return this.saturation;
            }

            set
            {
                Validate.Begin()
                    .IsFinite(value, nameof(value))
                    .IsValueInRange(value, 0, 100, nameof(value))
                    .Check();

                this.saturation = value;
            }
        }

        /// <summary>
        /// In percent; in ToRgbColorF it becomes the largest of the three RGB channels.
        /// </summary>
        private double value;
        /// <summary>
        /// The Value component of the HsvColor
        /// </summary>
        public double Value
        {
            readonly get
            {
                return this.value;
            }

            set
            {
                Validate.Begin()
                    .IsFinite(value, nameof(value))
                    .IsValueInRange(value, 0, 100, nameof(value))
                    .Check();

                this.value = value;
            }
        }

        /// <summary>
        /// Construct an HsvColorF with specified hue, saturation and value.
        /// </summary>
        /// <param name="hue">Valid values are in the range [0.0, 360.0].</param>
        /// <param name="saturation">Valid values are in the range [0.0, 100.0].</param>
        /// <param name="value">Valid values are in the range [0.0, 100.0].</param>
        public HsvColorF(double hue, double saturation, double value)
        {
            // All three arguments are checked in one chain before any field is assigned.
            Validate.Begin()
                .IsFinite(hue, nameof(hue))
                .IsValueInRange(hue, 0, 360, nameof(hue))
                .IsFinite(saturation, nameof(saturation))
                .IsValueInRange(saturation, 0, 100, nameof(saturation))
                .IsFinite(value, nameof(value))
                .IsValueInRange(value, 0, 100, nameof(value))
                .Check();

            this.hue = hue;
            this.saturation = saturation;
            this.value = value;
        }

        /// <summary>
        /// Indicates whether other object is equal to this one.
        /// </summary>
        public readonly bool Equals(HsvColorF other)
        {
            // Uses double.Equals per field, while operator == uses ==. The two differ only for
            // NaN, which the validated setters and constructor never store.
            return this.hue.Equals(other.hue) &&
                   this.saturation.Equals(other.saturation) &&
                   this.value.Equals(other.value);
        }

        /// <summary>
        /// Indicates whether other object is equal to this one.
        /// </summary>
        public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(HsvColorF lhs, HsvColorF rhs)
        {
            return lhs.hue == rhs.hue &&
                   lhs.saturation == rhs.saturation &&
                   lhs.value == rhs.value;
        }

        public static bool operator !=(HsvColorF lhs, HsvColorF rhs) => !(lhs == rhs);

        /// <summary>
        /// Returns a hash code for this HsvColorF.
        /// </summary>
        public override int GetHashCode()
        {
            // Combines the hashes of the same three fields that Equals compares, so equal colors
            // hash alike.
            return HashCodeUtil.CombineHashCodes(
                this.hue.GetHashCode(),
                this.saturation.GetHashCode(),
                this.value.GetHashCode());
        }

        public readonly RgbColorF ToRgbColorF()
        {
            // Mapping 360 to 0 keeps normalizedHue below 6, so sector lands in 0 through 5.
            double angle = (this.hue == 360) ? 0 : this.hue;

            double relativeSaturation = this.saturation / 100;
            double relativeValue = this.value / 100;

            double r;
            double g;
            double b;

            // Zero saturation gives gray: all channels equal the value, and the hue plays no part.
            if (relativeSaturation == 0.0) // achromatic case
            {
                r = relativeValue;
                g = relativeValue;
                b = relativeValue;
            }
            else // chromatic case
            {
                // Each 60 degree sector holds one channel at the value and one at low, while the
                // third moves linearly with sectorOffset.
                double normalizedHue = angle / 60;

                int sector = (int)Math.Floor(normalizedHue);
                double sectorOffset = (normalizedHue - sector);

                // Example: H=90, S=100, V=100 gives normalizedHue 1.5, sector 1 and offset 0.5, so
                // low is 0, falling is 0.5 and rising is 0.5, and case 1 yields r=0.5, g=1, b=0.
                double low = relativeValue * (1 - relativeSaturation);
                double falling = relativeValue * (1 - relativeSaturation * sectorOffset);
                double rising = relativeValue * (1 - relativeSaturation * (1 - sectorOffset));

                // At offset 0, rising equals low and falling equals the value, so adjacent sectors
                // meet without a jump.
                switch (sector)
                {
                    case 0:
                        r = relativeValue;
                        g = rising;
                        b = low;
                        break;

                    case 1:
                        r = falling;
                        g = relativeValue;
                        b = low;
                        break;

                    case 2:
                        r = low;
                        g = relativeValue;
                        b = rising;
                        break;

                    case 3:
                        r = low;
                        g = falling;
                        b = relativeValue;
                        break;

                    case 4:
                        r = rising;
                        g = low;
                        b = relativeValue;
                        break;

                    case 5:
                        r = relativeValue;
                        g = low;
                        b = falling;
                        break;

                    default:
                        // Unreachable for a validated hue, since sector is limited to 0 through 5.
                        throw new InternalErrorException();
                }
            }

            // Any failure from RgbColorF is rethrown as an InternalErrorException that keeps the
            // original exception as its inner exception. Its message lists the HSV input and the
            // computed RGB, both as numbers and as raw IEEE 754 bit patterns in hex.
            try
            {
                return new RgbColorF(r, g, b);
            }
            catch (Exception ex)
            {
                // debugging a difficult issue
                object[] args = new object[] { this.hue, this.saturation, this.value, r, g, b, BitConverter.DoubleToInt64Bits(this.hue).ToString("X", CultureInfo.InvariantCulture), BitConverter.DoubleToInt64Bits(this.saturation).ToString("X", CultureInfo.InvariantCulture), BitConverter.DoubleToInt64Bits(this.value).ToString("X", CultureInfo.InvariantCulture), BitConverter.DoubleToInt64Bits(r).ToString("X", CultureInfo.InvariantCulture), BitConverter.DoubleToInt64Bits(g).ToString("X", CultureInfo.InvariantCulture), BitConverter.DoubleToInt64Bits(b).ToString("X", CultureInfo.InvariantCulture) };
                throw new InternalErrorException(string.Format(CultureInfo.InvariantCulture, "caught an exception while converting to RGB. this.H/S/V = {0} / {1} / {2}, r/g/b = {3} / {4} / {5}, IEEE: h/s/v = {6} / {7} / {8}, r/g/b = {9} / {10} / {11}", args), ex);
            }
        }

        /// <summary>
        /// Returns a textual representation of this HsvColorF.
        /// </summary>
        /// <returns>A new System.String that is a textual representation of this HsvColorF.</returns>
        public override readonly string ToString() => $"(H={this.Hue}, S={this.Saturation}, V={this.Value})";
    }
}
