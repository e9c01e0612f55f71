/*
 * Represents a color value tied to the color context it is expressed in, and can read it back
 * converted into any other context. Callers build instances through the Create overloads and get
 * one of two private kinds. ValueImpl holds its own value and context. ListRefImpl holds only an
 * owner list and an index, and reads through to that owner on every access. Both kinds answer
 * GetColorImpl, where a null context means the color's own context. Equality, hashing and
 * GetNativeValue all go through that native read.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Imaging
{
    public abstract class ManagedColor
        : IEquatable<ManagedColor>
    {
        public abstract IColorContext ColorContext { get; }

        internal abstract ColorRgba128Float GetColorImpl(IColorContext? dstColorContext);

        public static ManagedColor Create(ColorRgba128Float value, IColorContext colorContext)
        {
            Validate.IsNotNull(colorContext);
            return new ValueImpl(value, colorContext);
        }

        /// <summary>
        /// An sRGB color is stored with the shared ColorContexts.Srgb context rather than a
        /// caller-supplied one.
        /// </summary>
        public static ManagedColor Create(SrgbColorA srgbColor) => new ValueImpl(srgbColor);

        internal static ManagedColor Create(IManagedColorList owner, int index) => new ListRefImpl(owner, index);

        internal static ManagedColor Create(ManagedColor copyFrom) => new ValueImpl(copyFrom);

        private protected ManagedColor()
        {
        }

        public override bool Equals(object? obj) => Equals(obj as ManagedColor);

        /// <summary>
        /// The values are compared untransformed, each in its own context, so the same visible
        /// color held in two different contexts counts as unequal. A value-backed and a list-backed
        /// color can still be equal.
        /// </summary>
        public bool Equals(ManagedColor? other)
        {
            return
                other is not null &&
                GetColorImpl(null).Equals(other.GetColorImpl(null)) &&
                ColorContext.Equals(other.ColorContext);
        }

        public static bool operator ==(ManagedColor? color1, ManagedColor? color2) => EquatableUtil.OperatorEquals(color1, color2);

        public static bool operator !=(ManagedColor? color1, ManagedColor? color2) => !(color1 == color2);

        /// <summary>
        /// Built from the same two parts Equals compares, so equal colors give equal hash codes.
        /// </summary>
        public override int GetHashCode() => HashCodeUtil.CombineHashCodes(GetColorImpl(null).GetHashCode(), ColorContext.GetHashCode());

        public ColorRgba128Float Get(IColorContext dstColorContext)
        {
            Validate.IsNotNull(dstColorContext);
            return GetColorImpl(dstColorContext);
        }

        internal ColorRgba128Float GetNativeValue() => GetColorImpl(null);

        private sealed class ValueImpl
            : ManagedColor
        {
            private readonly ColorRgba128Float value;
            private readonly IColorContext colorContext;

            public ValueImpl(ColorRgba128Float value, IColorContext colorContext)
            {
                this.value = value;
                this.colorContext = colorContext.CreateRef();
            }

            public ValueImpl(SrgbColorA value)
                : this(value, ColorContexts.Srgb)
            {
            }

            internal ValueImpl(ManagedColor copyFrom)
            {
                // Reads the source's value once, in the source's own context, so the new instance
                // does not go back to a list owner afterwards.
                this.value = copyFrom.GetNativeValue();
                this.colorContext = copyFrom.ColorContext.CreateRef();
            }

            public override IColorContext ColorContext => this.colorContext;

            internal override ColorRgba128Float GetColorImpl(IColorContext? dstColorContext)
            {
                // A null or matching destination returns the stored value directly, with no
                // conversion.
                if (dstColorContext is null || dstColorContext.Equals(this.ColorContext))
                {
                    return this.value;
                }
                else
                {
                    // Other contexts are converted through a Direct2D factory rented for this call
                    // and returned before the result is passed back.
                    var d2dFactory = Direct2D1.Direct2DFactory.Rent();
                    var result = d2dFactory.ConvertColor(this.value, this.colorContext, dstColorContext);
                    Direct2D1.Direct2DFactory.Return(d2dFactory);

                    return result;
                }
            }
        }

        private sealed class ListRefImpl
            : ManagedColor
        {
            private readonly IManagedColorList owner;
            private readonly int index;

            public ListRefImpl(IManagedColorList owner, int index)
            {
                this.owner = owner;
                this.index = index;
            }

            /// <summary>
            /// The context always comes from the owner, so it follows whatever the owner reports at
            /// the time of the call.
            /// </summary>
            public override IColorContext ColorContext => this.owner.ColorContext;

            internal override ColorRgba128Float GetColorImpl(IColorContext? dstColorContext)
            {
                // Each call asks the owner for its full color list in the requested context, then
                // takes the entry at this index.
                return this.owner.GetColors(dstColorContext ?? this.ColorContext)[this.index];
            }
        }
    }
}
