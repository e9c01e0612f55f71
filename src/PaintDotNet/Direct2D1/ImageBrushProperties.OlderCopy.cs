/*
 * Holds a source rectangle, separate X and Y extend modes and an interpolation mode in a mutable
 * value type with field-wise equality. The == and != operators delegate to the typed Equals,
 * Equals(object) is handed to EquatableUtil.Equals, and GetHashCode combines the same four fields
 * in the same order.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct ImageBrushProperties
        : IEquatable<ImageBrushProperties>
    {
        private RectFloat sourceRectangle;
        public RectFloat SourceRectangle
        {
            get => sourceRectangle;
            set => sourceRectangle = value;
        }

        /// <summary>
        /// X and Y are kept as two separate fields, so each axis can carry its own extend mode, and
        /// both fields take part in equality.
        /// </summary>
        private ExtendMode extendModeX;
        public ExtendMode ExtendModeX
        {
            get => extendModeX;
            set => extendModeX = value;
        }

        private ExtendMode extendModeY;
        public ExtendMode ExtendModeY
        {
            get => extendModeY;
            set => extendModeY = value;
        }

        private InterpolationMode interpolationMode;
        public InterpolationMode InterpolationMode
        {
            get => interpolationMode;
            set => interpolationMode = value;
        }

        public ImageBrushProperties(
            RectFloat sourceRectangle,
            ExtendMode extendModeX,
            ExtendMode extendModeY,
            InterpolationMode interpolationMode)
        {
            this.sourceRectangle = sourceRectangle;
            this.extendModeX = extendModeX;
            this.extendModeY = extendModeY;
            this.interpolationMode = interpolationMode;
        }

        /// <summary>
        /// The rectangle is compared with RectFloat.Equals and the three enums by numeric value.
        /// Swapping the X and Y modes therefore gives an unequal value whenever the two modes
        /// differ, because each field is matched only against its own counterpart.
        /// </summary>
        public bool Equals(ImageBrushProperties other)
        {
            return this.sourceRectangle.Equals(other.sourceRectangle)
                && this.extendModeX == other.extendModeX
                && this.extendModeY == other.extendModeY
                && this.interpolationMode == other.interpolationMode;
        }

        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(ImageBrushProperties a, ImageBrushProperties b) => a.Equals(b);
        public static bool operator !=(ImageBrushProperties a, ImageBrushProperties b) => !(a == b);

        public override int GetHashCode()
        {
            // Each enum enters the hash as its int value, in the same field order that Equals
            // checks.
            return HashCodeUtil.CombineHashCodes(
                this.sourceRectangle.GetHashCode(),
                (int)this.extendModeX,
                (int)this.extendModeY,
                (int)this.interpolationMode);
        }
    }
}
