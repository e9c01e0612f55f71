/*
 * Mutable line-spacing settings: the method, height, baseline, leading before and font line-gap
 * usage. Each setting is set through a property, and every getter is readonly. Equals compares
 * floats with float.Equals, which treats NaN as equal to NaN. The == operator uses float ==, where
 * NaN never equals itself. So two values that both have a NaN height are Equal, yet == returns
 * false for them. The hash uses the same fields as Equals, and the enums are cast to int.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite
{
    public struct LineSpacing
        : IEquatable<LineSpacing>
    {
        private LineSpacingMethod method;
        private float height;
        private float baseline;
        private float leadingBefore;
        private FontLineGapUsage fontLineGapUsage;

        public LineSpacingMethod Method { readonly get => method; set => method = value; }

        public float Height { readonly get => height; set => height = value; }

        public float Baseline { readonly get => baseline; set => baseline = value; }

        public float LeadingBefore { readonly get => leadingBefore; set => leadingBefore = value; }

        public FontLineGapUsage FontLineGapUsage { readonly get => fontLineGapUsage; set => fontLineGapUsage = value; }

        public LineSpacing(LineSpacingMethod method, float height, float baseline, float leadingBefore, FontLineGapUsage fontLineGapUsage)
        {
            this.method = method;
            this.height = height;
            this.baseline = baseline;
            this.leadingBefore = leadingBefore;
            this.fontLineGapUsage = fontLineGapUsage;
        }

        public readonly bool Equals(LineSpacing other) => Equals(in other);

        /// <summary>
        /// The priority makes the compiler prefer this by-reference overload, which avoids copying
        /// the five-field struct.
        /// </summary>
        [OverloadResolutionPriority(1)]
        public readonly bool Equals(in LineSpacing other)
        {
            return method == other.method && height.Equals(other.height) && baseline.Equals(other.baseline) &&
                leadingBefore.Equals(other.leadingBefore) && fontLineGapUsage == other.fontLineGapUsage;
        }

        public override readonly bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Parameters are taken by reference to avoid copying. Field comparison uses float ==,
        /// which differs from Equals only for NaN.
        /// </summary>
        public static bool operator ==(in LineSpacing a, in LineSpacing b)
        {
            return a.method == b.method && a.height == b.height && a.baseline == b.baseline && a.leadingBefore == b.leadingBefore && a.fontLineGapUsage == b.fontLineGapUsage;
        }

        public static bool operator !=(in LineSpacing a, in LineSpacing b) => !(a == b);

        public override readonly int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes((int)method, height.GetHashCode(), baseline.GetHashCode(), leadingBefore.GetHashCode(), (int)fontLineGapUsage);
        }
    }
}
