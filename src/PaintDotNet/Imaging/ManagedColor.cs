/*
 * Holds a color value together with the color context it is expressed in, and converts it to other
 * contexts on request. ValueImpl owns its value and context. ListRefImpl stores only an owner list
 * and an index and reads through the owner every time. Equality and hashing use the native,
 * unconverted value plus the context. The extension methods turn Direct2D color contexts and
 * device contexts into imaging color contexts, and can round a result to 8-bit BGRA.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using System;

namespace PaintDotNet.Imaging
{
    public abstract class ManagedColor : IEquatable<ManagedColor>
    {
        private sealed class ValueImpl
            : ManagedColor
        {
            private readonly ColorRgba128Float value;
            private readonly IColorContext colorContext;

            /// <summary>
            /// colorContextAddRef chooses between taking a new reference on the context and
            /// adopting the caller's. The public Create passes true, so the caller keeps its own
            /// reference.
            /// </summary>
            public ValueImpl(ColorRgba128Float value, IColorContext colorContext, bool colorContextAddRef)
            {
                this.value = value;
                this.colorContext = colorContextAddRef ? colorContext.CreateRef() : colorContext;
            }

            /// <summary>
            /// Passes false, so the shared ColorContexts.Srgb object is stored without a new
            /// reference.
            /// </summary>
            public ValueImpl(SrgbColorA srgbColor)
                : this((ColorRgba128Float)srgbColor, ColorContexts.Srgb, false)
            {
            }

            /// <summary>
            /// Takes a snapshot of the source color's native value, so a copy of a ListRefImpl no
            /// longer follows its list. The context is the same object, stored without CreateRef.
            /// </summary>
            internal ValueImpl(ManagedColor copyFrom)
            {
                this.value = copyFrom.GetNativeValue();
                this.colorContext = copyFrom.ColorContext;
            }

            public override IColorContext ColorContext => this.colorContext;

            internal override ColorRgba128Float GetColorImpl(IColorContext? dstColorContext)
            {
                // A null destination means "native value". An equal context also skips the
                // conversion through ImagingFactory.
                if (dstColorContext is null || dstColorContext.Equals(this.ColorContext))
                {
                    return this.value;
                }
                else
                {
                    var imagingFactory = ImagingFactory.Instance;
                    return imagingFactory.ConvertColor(in this.value, this.colorContext, dstColorContext);
                }
            }
        }

        // A reference to the color value in another class' property.
        // This avoids allocations when creating multiple ManagedColor colors from the same underlying collection.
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

            public override IColorContext ColorContext => this.owner.ColorContext;

            internal override ColorRgba128Float GetColorImpl(IColorContext? dstColorContext)
            {
                // A null destination falls back to the owner's own context. The whole list is
                // fetched and then indexed, and ManagedColorList caches converted lists per
                // profile, so repeated reads don't convert again.
                return this.owner.GetColors(dstColorContext ?? this.ColorContext)[this.index];
            }
        }

        public abstract IColorContext ColorContext { get; }

        internal abstract ColorRgba128Float GetColorImpl(IColorContext? dstColorContext);

        public static ManagedColor Create(
            ColorRgba128Float value,
            IColorContext colorContext)
        {
            Validate.IsNotNull(colorContext);
            return new ValueImpl(value, colorContext, colorContextAddRef: true);
        }

        public static ManagedColor Create(SrgbColorA srgbColor)
        {
            return new ValueImpl(srgbColor);
        }

        internal static ManagedColor Create(IManagedColorList owner, int index)
        {
            return new ListRefImpl(owner, index);
        }

        internal static ManagedColor Create(ManagedColor copyFrom)
        {
            return new ValueImpl(copyFrom);
        }

        /// <summary>
        /// The private protected constructor limits subclasses to this assembly, such as the two
        /// nested ones.
        /// </summary>
        private protected ManagedColor()
        {
        }

        public override bool Equals(object? obj)
        {
            return this.Equals(obj as ManagedColor);
        }

        /// <summary>
        /// A color is equal to another only when both the native values and the contexts match. The
        /// same red held in two different contexts compares unequal, even if the two values
        /// describe one visible color.
        /// </summary>
        public bool Equals(ManagedColor? other)
        {
            return other is not null
                && this.GetColorImpl(null).Equals(other.GetColorImpl(null))
                && this.ColorContext.Equals(other.ColorContext);
        }

        public static bool operator ==(ManagedColor? color1, ManagedColor? color2) => EquatableUtil.OperatorEquals(color1, color2);

        public static bool operator !=(ManagedColor? color1, ManagedColor? color2) => !(color1 == color2);

        /// <summary>
        /// Uses the same two parts as Equals, so equal colors hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.GetColorImpl(null).GetHashCode(),
                this.ColorContext.GetHashCode());
        }

        /// <summary>
        /// The public path requires a destination; GetNativeValue is the internal way to ask for
        /// the unconverted value.
        /// </summary>
        public ColorRgba128Float Get(IColorContext dstColorContext)
        {
            Validate.IsNotNull(dstColorContext);
            return this.GetColorImpl(dstColorContext);
        }

        internal ColorRgba128Float GetNativeValue()
        {
            return this.GetColorImpl(null);
        }
    }

    public static class ManagedColorExtensions
    {
        public static ColorBgra32 GetBgra32(this ManagedColor color, IColorContext dstColorContext)
        {
            Validate.IsNotNull(color);

            var color128 = color.Get(dstColorContext);
            // Converts into the destination first, then rounds each channel to 8 bits with
            // midpoints away from zero.
            return ColorBgra32.Round(color128, MidpointRounding.AwayFromZero);
        }

        public static SrgbColorA GetSrgb(this ManagedColor color)
        {
            Validate.IsNotNull(color);

            return (SrgbColorA)color.Get(ColorContexts.Srgb);
        }

        public static ColorRgba128Float Get(this ManagedColor color, IDeviceColorContext dstColorContext)
        {
            Validate.Begin()
                .IsNotNull(color, nameof(color))
                .IsNotNull(dstColorContext, nameof(dstColorContext))
                .Check();

            // The temporary imaging context is disposed when the method returns; the result is a
            // value, so nothing refers to the context afterwards.
            using var imagingCC = dstColorContext.ToColorContext();
            return color.Get(imagingCC);
        }

        public static ColorRgba128Float Get(this ManagedColor color, IDeviceContext deviceContext)
        {
            Validate.Begin()
                .IsNotNull(color, nameof(color))
                .IsNotNull(deviceContext, nameof(deviceContext))
                .Check();

            using var cc = deviceContext.GetColorContext();

            // A device context with no color context yields the native value unconverted.
            if (cc is null)
            {
                return color.GetColorImpl(null);
            }
            else
            {
                return color.Get(cc);
            }
        }
    }
}
