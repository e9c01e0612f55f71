/*
 * Holds a bitmap brush's extend mode for each axis and its interpolation mode as a mutable value
 * type with value equality. Equals, the == and != operators and GetHashCode all read the same
 * three fields. Two instances that compare equal therefore also hash alike, so they work as
 * dictionary or set keys.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct BitmapBrushProperties
        : IEquatable<BitmapBrushProperties>
    {
        private ExtendMode extendModeX;
        public ExtendMode ExtendModeX
        {
            get => this.extendModeX;
            set => this.extendModeX = value;
        }

        private ExtendMode extendModeY;
        public ExtendMode ExtendModeY
        {
            get => this.extendModeY;
            set => this.extendModeY = value;
        }

        private InterpolationMode interpolationMode;
        public InterpolationMode InterpolationMode
        {
            get => this.interpolationMode;
            set => this.interpolationMode = value;
        }

        public BitmapBrushProperties(
            ExtendMode extendModeX,
            ExtendMode extendModeY,
            InterpolationMode interpolationMode)
        {
            this.extendModeX = extendModeX;
            this.extendModeY = extendModeY;
            this.interpolationMode = interpolationMode;
        }

        /// <summary>
        /// The three enums are compared with ==, field by field, and the first mismatch
        /// short-circuits to false.
        /// </summary>
        public bool Equals(BitmapBrushProperties other)
        {
            return
                this.extendModeX == other.extendModeX &&
                this.extendModeY == other.extendModeY &&
                this.interpolationMode == other.interpolationMode;
        }

        /// <summary>
        /// A boxed comparison is handed to EquatableUtil with this struct as the typed side, so the
        /// three-field rule above stays the one place that defines equality.
        /// </summary>
        public override bool Equals(object obj) => EquatableUtil.Equals<BitmapBrushProperties, object>(this, obj);

        public static bool operator ==(BitmapBrushProperties a, BitmapBrushProperties b) => a.Equals(b);
        public static bool operator !=(BitmapBrushProperties a, BitmapBrushProperties b) => !(a == b);
        /// <summary>
        /// Each enum is cast to its underlying int before combining, so a change to any field that
        /// Equals compares also feeds into the hash.
        /// </summary>
        public override int GetHashCode() => HashCodeUtil.CombineHashCodes((int)this.extendModeX, (int)this.extendModeY, (int)this.interpolationMode);
    }
}
