using PaintDotNet.Markup;
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Drawing;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Stores a pair of <see cref="double"/> values, conventionally used for the width and height of an object.<br />
    /// This is the double precision floating point version, for <see cref="float"/>, see <see cref="SizeFloat"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The width and height values are always non-negative, and although <see cref="double.NaN"/> is allowed
    /// for those values, it is not guaranteed to propagate in arithmetic operations.
    /// </para>
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(ParsableTypeConverter<SizeDouble>))]
    [ValueSerializer(typeof(ParsableValueSerializer<SizeDouble>))]
    [System.Diagnostics.DebuggerDisplay("{width},{height}")]
    public struct SizeDouble
        : IEquatable<SizeDouble>, IFormattable, IParsable<SizeDouble>, ISize<SizeDouble, double>
    {
        internal double width; // must be a .NET primitive so it can be a field so it can be used with 'fixed', and to transmogrify to System.Drawing types
        internal double height; // see width doc comment for explanation

        /// <summary>
        /// Boxed once when the type initializes, so every read of BoxedZero returns the same object
        /// and no read allocates.
        /// </summary>
        private static readonly object boxedZero = default(SizeDouble);

        /// <summary>
        /// Boxed version of <see cref="Zero"/>. This avoid allocations where a <see cref="SizeDouble"/> instance
        /// must be boxed, such as passing it to <see cref="ImmutableDictionary{TKey, TValue}.Add(TKey, TValue)"/>.
        /// </summary>
        public static object BoxedZero => boxedZero;

        /// <summary>
        /// Constructs a new <see cref="SizeDouble"/> with <see cref="Width"/> = <see cref="double.NegativeInfinity"/> and <see cref="Height"/>
        /// = <see cref="double.NegativeInfinity"/>.
        /// </summary>
        public static SizeDouble Empty
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The fields are set directly because the Width and Height setters reject negative
                // values. Negative infinity is what makes IsEmpty true, and it stays negative
                // infinity when a finite size is added to it.
                return new() { width = double.NegativeInfinity, height = double.NegativeInfinity };
            }
        }

        /// <summary>
        /// Gets the value of <see cref="SizeDouble"/> which is the same as the constructor SizeDouble(double.PositiveInfinity,
        /// double.PositiveInfinity).
        /// </summary>
        public static SizeDouble PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Positive infinity is not empty and has area, so Area returns positive infinity
                // for this value.
                return new(double.PositiveInfinity, double.PositiveInfinity);
            }
        }

        /// <summary>
        /// Gets the value of <see cref="SizeDouble"/> which is the same as the default constructor SizeDouble{}.
        /// </summary>
        public static SizeDouble Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Zero is (0, 0). It is not empty, but HasArea is false and Area is 0.
                return default;
            }
        }

        /// <summary>
        /// Allows an implicit conversion of a <see cref="SizeFloat"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeDouble(SizeFloat size)
        {
            // Any source that reports IsEmpty becomes the canonical Empty rather than keeping its
            // own numbers. For example, SizeFloat (-1, 5) becomes (-inf, -inf), so both components
            // end up negative.
            if (!size.IsEmpty)
            {
                return new(size.width, size.height);
            }
            else
            {
                return Empty;
            }
        }

        /// <summary>
        /// Allows an implicit conversion of a <see cref="SizeInt32"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeDouble(SizeInt32 size)
        {
            if (!size.IsEmpty)
            {
                return new(size.width, size.height);
            }
            else
            {
                return Empty;
            }
        }

        /// <summary>
        /// Allows an implicit conversion of a <see cref="SizeInt64"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeDouble(SizeInt64 size)
        {
            if (!size.IsEmpty)
            {
                // Magnitudes above 2^53 may not be representable as double and round to the
                // nearest one, so 2^53 + 1 becomes 2^53.
                return new(size.width, size.height);
            }
            else
            {
                return Empty;
            }
        }

        /// <summary>
        /// Allows an implicit conversion of a System.Drawing.Size to a SizeDouble.
        /// Most other code in Paint.NET uses the SizeDouble structure instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeDouble(Size size)
        {
            // No emptiness check here, so negative components are copied through unchanged and
            // IsEmpty reports the result as empty.
            return new(size.Width, size.Height);
        }

        /// <summary>
        /// Allows an implicit conversion of a System.Drawing.SizeF to a SizeDouble.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeDouble(SizeF size)
        {
            return new(size.Width, size.Height);
        }

        /// <summary>
        /// Allows an explicit conversion of a SizeDouble to a System.Drawing.SizeF.
        /// Most other code in Paint.NET uses the SizeDouble structure instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeF(SizeDouble size)
        {
            // Each component rounds to the nearest float. Finite values beyond the float range
            // become infinity, and Empty's negative infinity stays negative infinity.
            return new SizeF((float)size.width, (float)size.height);
        }

        /// <summary>
        /// Allows an implicit conversion of a WPF System.Windows.Size to a SizeDouble.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeDouble(System.Windows.Size size)
        {
            // WPF Size.Empty has both components at negative infinity, so it arrives here equal to
            // Empty.
            return new(size.Width, size.Height);
        }

        /// <summary>
        /// Allows an implicit conversion of a SizeDouble to a WPF System.Windows.Size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator System.Windows.Size(SizeDouble size)
        {
            // The WPF Size constructor throws ArgumentException for negative values, so Empty and
            // any other negative size throw here.
            return new System.Windows.Size(size.Width, size.Height);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Point2Double"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeDouble(Point2Double pt)
        {
            // There is no sign check. A negative coordinate gives a negative component, and
            // IsEmpty then reports the size as empty.
            return new(pt.x, pt.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Point2Float"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeDouble(Point2Float pt)
        {
            // this doubles the bitwidth without any problems with NaNs
            return new(pt.x, pt.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Point2Int32"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeDouble(Point2Int32 pt)
        {
            return new(pt.x, pt.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Point2Int64"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeDouble(Point2Int64 pt)
        {
            // Magnitudes above 2^53 may round to the nearest double.
            return new(pt.x, pt.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Vector2Double"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeDouble(Vector2Double vec)
        {
            // Vector components are copied with no sign check, just as for points.
            return new(vec.x, vec.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Vector2Float"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeDouble(Vector2Float vec)
        {
            return new(vec.x, vec.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Vector2Int32"/> to a <see cref="SizeDouble"/>.
        /// Data is converted losslessly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeDouble(Vector2Int32 vec)
        {
            return new(vec.x, vec.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Vector2Int64"/> to a <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeDouble(Vector2Int64 vec)
        {
            // Magnitudes above 2^53 may round to the nearest double.
            return new(vec.x, vec.y);
        }

        /// <summary>
        /// Adds the sizes component-wise.
        /// </summary>
        public static SizeDouble operator +(SizeDouble size, SizeDouble delta)
        {
            // Adding positive infinity to Empty gives NaN components, and IsEmpty reports those as
            // not empty.
            return new(size.Width + delta.Width, size.Height + delta.Height);
        }

        /// <summary>
        /// Subtracts the sizes component-wise.
        /// </summary>
        public static SizeDouble operator -(SizeDouble size, SizeDouble delta)
        {
            // The result is not clamped at zero. (3, 4) - (5, 1) gives (-2, 4), which IsEmpty
            // reports as empty.
            return new(size.Width - delta.Width, size.Height - delta.Height);
        }

        /// <summary>
        /// Multiplies this instance by the given scale, on both dimensions.
        /// </summary>
        public static SizeDouble operator *(SizeDouble size, double scale)
        {
            // A positive finite scale keeps Empty empty, because negative infinity times it stays
            // negative infinity. A scale of 0 turns Empty into NaN components.
            return new(size.Width * scale, size.Height * scale);
        }

        /// <summary>
        /// Multiplies this instance by the given scale, component-wise.
        /// </summary>
        public static SizeDouble operator *(SizeDouble size, Vector2Double scale)
        {
            // A negative scale component flips that component's sign. (2, 3) * (-1, 1) gives (-2,
            // 3), which is empty.
            return new(size.Width * scale.X, size.Height * scale.Y);
        }

        /// <summary>
        /// Gets or sets the width component of this SizeDouble.
        /// </summary>
        public double Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return this.width;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // Only the setters run this check. The constructor, Create, Empty and the
                // operators store fields unchecked.
                Diagnostics.Validate.IsNotNegative(value);

                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height component of this SizeDouble.
        /// </summary>
        public double Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return this.height;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                Diagnostics.Validate.IsNotNegative(value);

                this.height = value;
            }
        }

        /// <summary>
        /// Gets the area that this instance represents.<br />
        /// Geometrically, this is the same as a rectangle with a <see cref="Width"/> and <see cref="Height"/> component.
        /// </summary>
        public readonly double Area
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // HasArea is false for zero, negative and NaN components. This makes Empty give 0
                // here instead of -inf * -inf = +inf.
                if (!this.HasArea)
                {
                    return 0;
                }

                // Both factors are positive here, so the product is never negative.
                // PositiveInfinity gives positive infinity.
                return this.width * this.height;
            }
        }

        /// <summary>
        /// Gets whether this instance represents a non-zero area.
        /// </summary>
        public readonly bool HasArea
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The strict comparison fails for NaN, so a NaN component means no area.
                return this.width > 0 && this.height > 0;
            }
        }

        /// <summary>
        /// Gets where this instance represents an empty region of space.<br />
        /// Or in other words, returns true if either <see cref="Width"/> or <see cref="Height"/> is negative.
        /// </summary>
        public readonly bool IsEmpty
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // NaN compares false, so a NaN component is neither empty nor has area. Zero
                // components are not empty.
                return (this.width < 0) || (this.height < 0);
            }
        }

        /// <summary>
        /// Determines if the <see cref="Width"/> and <see cref="Height"/> of this instance are integers.
        /// </summary>
        public readonly bool IsInteger
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // double.IsInteger is false for infinities and NaN, so neither Empty nor
                // PositiveInfinity counts as integer.
                return double.IsInteger(width) && double.IsInteger(height);
            }
        }

        /// <summary>
        /// Determines if the <see cref="Width"/> and <see cref="Height"/> of this instance are 0.
        /// </summary>
        public readonly bool IsZero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Negative zero compares equal to 0, so (-0.0, 0) counts as zero.
                return this == Zero;
            }
        }

        /// <summary>
        /// Returns a <see cref="SizeDouble"/> with <see cref="Width"/> and <see cref="Height"/> being the
        /// minimum of the two size's width and height.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static SizeDouble Min(SizeDouble size1, SizeDouble size2)
        {
            // Each component is chosen independently: Min((3, 5), (4, 2)) gives (3, 2). Math.Min
            // returns NaN when either input is NaN.
            return new(Math.Min(size1.width, size2.width), Math.Min(size1.height, size2.height));
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SizeDouble"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SizeDouble(double width, double height)
        {
            // There is no validation, so negative and NaN values are stored exactly as given.
            this.width = width;
            this.height = height;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static SizeDouble ISize<SizeDouble, double>.Create(double width, double height)
        {
            // Generic code builds sizes through this and gets the same unchecked construction.
            return new(width, height);
        }

        /// <summary>
        /// Returns true if both this instance and the other are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(SizeDouble other)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==. A size holding NaN therefore
            // Equals itself, which keeps dictionary lookups working, while == reports it unequal
            // to itself.
            return this.width.Equals(other.width) && this.height.Equals(other.height);
        }

        /// <summary>
        /// Returns true if both this instance and obj are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals(object? obj)
        {
            return EquatableUtil.Equals<SizeDouble, object>(this, obj);
        }

        /// <summary>
        /// Returns true if lhs and rhs are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(SizeDouble lhs, SizeDouble rhs)
        {
            // IEEE comparison: NaN never equals anything, including itself.
            return lhs.width == rhs.width && lhs.height == rhs.height;
        }

        /// <summary>
        /// Returns true if lhs and rhs are not equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(SizeDouble lhs, SizeDouble rhs)
        {
            return !(lhs == rhs);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly int GetHashCode()
        {
            // Hashes the same per-component values that Equals compares, so equal sizes produce
            // equal hash codes.
            return HashCodeUtil.CombineHashCodes(this.width.GetHashCode(), this.height.GetHashCode());
        }

        /// <inheritdoc/>
        public static SizeDouble Parse(string source)
        {
            // Parsing and formatting go through SizeImpl, which is shared with SizeFloat through
            // its type parameters.
            return SizeImpl<SizeDouble, double>.Parse(source);
        }

        /// <inheritdoc/>
        public static SizeDouble Parse(string source, IFormatProvider? provider)
        {
            return SizeImpl<SizeDouble, double>.Parse(source, provider);
        }

        /// <inheritdoc/>
        public static bool TryParse(string? s, out SizeDouble result)
        {
            return SizeImpl<SizeDouble, double>.TryParse(s, out result);
        }

        /// <inheritdoc/>
        public static bool TryParse(string? s, IFormatProvider? provider, out SizeDouble result)
        {
            return SizeImpl<SizeDouble, double>.TryParse(s, provider, out result);
        }

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        public override readonly string ToString()
        {
            // Passing this by in reference avoids copying the struct for the call.
            return SizeImpl<SizeDouble, double>.ToString(in this);
        }

        /// <inheritdoc/>
        public readonly string ToString(IFormatProvider? provider)
        {
            return SizeImpl<SizeDouble, double>.ToString(in this, provider);
        }

        /// <inheritdoc/>
        public readonly string ToString(string? format, IFormatProvider? provider)
        {
            return SizeImpl<SizeDouble, double>.ToString(in this, format, provider);
        }
    }
}
