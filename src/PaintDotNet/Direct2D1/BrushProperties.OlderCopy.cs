/*
 * Pairs a brush opacity with a 3x2 transform matrix as a mutable value type that has value
 * equality and hashing over both fields.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct BrushProperties
        : IEquatable<BrushProperties>
    {
        private float opacity;
        public float Opacity
        { 
            get => this.opacity;
            set => this.opacity = value;
        }

        private Matrix3x2Float transform;
        public Matrix3x2Float Transform
        {
            get => this.transform;
            set => this.transform = value;
        }

        /// <summary>
        /// The single-argument form chains to the full constructor with Matrix3x2Float.Identity, so
        /// a brush built this way has opacity applied and no transform.
        /// </summary>
        public BrushProperties(float opacity)
            : this(opacity, Matrix3x2Float.Identity)
        {
        }

        /// <summary>
        /// Opacity is stored as given without clamping, so values outside 0 to 1 or NaN are kept
        /// and compared as they are.
        /// </summary>
        public BrushProperties(
            float opacity,
            Matrix3x2Float transform)
        {
            this.opacity = opacity;
            this.transform = transform;
        }

        /// <summary>
        /// Opacity uses float.Equals, so two NaN opacities compare equal. The matrix is compared
        /// through its own Equals.
        /// </summary>
        public bool Equals(BrushProperties other)
        {
            return
                this.opacity.Equals(other.opacity) &&
                this.transform.Equals(other.transform);
        }

        public override bool Equals(object obj) => EquatableUtil.Equals<BrushProperties, object>(this, obj);
        public static bool operator ==(BrushProperties a, BrushProperties b) => a.Equals(b);
        public static bool operator !=(BrushProperties a, BrushProperties b) => !(a == b);

        /// <summary>
        /// The hash combines the same two fields that Equals compares, so equal properties hash
        /// alike.
        /// </summary>
        public override int GetHashCode() =>
            HashCodeUtil.CombineHashCodes(
                this.opacity.GetHashCode(),
                this.transform.GetHashCode()
            );
    }
}
