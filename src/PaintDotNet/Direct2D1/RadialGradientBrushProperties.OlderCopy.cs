/*
 * Holds a center, a gradient origin offset and separate X and Y radii in a mutable value type with
 * field-wise equality. The == and != operators delegate to the typed Equals, Equals(object) is
 * handed to EquatableUtil.Equals, and GetHashCode combines the same four fields in the same order.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct RadialGradientBrushProperties
        : IEquatable<RadialGradientBrushProperties>
    {
        private Point2Float center;
        public Point2Float Center
        {
            get => center;
            set => center = value;
        }

        private Point2Float gradientOriginOffset;
        public Point2Float GradientOriginOffset
        {
            get => gradientOriginOffset;
            set => gradientOriginOffset = value;
        }

        private float radiusX;
        public float RadiusX
        {
            get => radiusX;
            set => radiusX = value;
        }

        private float radiusY;
        public float RadiusY
        {
            get => radiusY;
            set => radiusY = value;
        }

        public RadialGradientBrushProperties(
            Point2Float center,
            Point2Float gradientOriginOffset,
            float radiusX,
            float radiusY)
        {
            this.center = center;
            this.gradientOriginOffset = gradientOriginOffset;
            this.radiusX = radiusX;
            this.radiusY = radiusY;
        }

        /// <summary>
        /// The radii are compared with float.Equals, so NaN matches NaN and no tolerance is
        /// applied. For example, a value with RadiusX 2 and RadiusY 3 is unequal to one with
        /// RadiusX 3 and RadiusY 2, because each radius is compared only with its own counterpart.
        /// </summary>
        public bool Equals(RadialGradientBrushProperties other)
        {
            return this.center.Equals(other.center)
                && this.gradientOriginOffset.Equals(other.gradientOriginOffset)
                && this.radiusX.Equals(other.radiusX)
                && this.radiusY.Equals(other.radiusY);
        }

        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(RadialGradientBrushProperties a, RadialGradientBrushProperties b) => a.Equals(b);
        public static bool operator !=(RadialGradientBrushProperties a, RadialGradientBrushProperties b) => !(a == b);

        public override int GetHashCode()
        {
            // The points contribute their Point2Float hashes and the radii their float.GetHashCode
            // values, in the same order that Equals checks them.
            return HashCodeUtil.CombineHashCodes(
                this.center.GetHashCode(),
                this.gradientOriginOffset.GetHashCode(),
                this.radiusX.GetHashCode(),
                this.radiusY.GetHashCode());
        }
    }
}
