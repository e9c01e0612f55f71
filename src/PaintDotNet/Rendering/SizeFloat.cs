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
    /// Stores a pair of <see cref="float"/> values, conventionally used for the width and height of an object.<br />
    /// This is the single precision floating point version, for <see cref="double"/>, see <see cref="SizeDouble"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The width and height values are always non-negative, and although <see cref="float.NaN"/> is allowed
    /// for those values, it is not guaranteed to propagate in arithmetic operations.
    /// </para>
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(ParsableTypeConverter<SizeFloat>))]
    [ValueSerializer(typeof(ParsableValueSerializer<SizeFloat>))]
    [System.Diagnostics.DebuggerDisplay("{width},{height}")]
    public struct SizeFloat
        : IEquatable<SizeFloat>, IFormattable, IParsable<SizeFloat>, ISize<SizeFloat, float>
    {
        internal float width; // must be a .NET primitive so it can be a field so it can be used with 'fixed', and to transmogrify to System.Drawing.SizeF
        internal float height; // see width doc comment for explanation

        /// <summary>
        /// Boxed once when the type initializes, so BoxedZero hands out one shared object and never
        /// allocates.
        /// </summary>
        private static readonly object boxedZero = default(SizeFloat);

        /// <summary>
        /// Boxed version of <see cref="Zero"/>. This avoid allocations where a <see cref="SizeFloat"/> instance
        /// must be boxed, such as passing it to <see cref="ImmutableDictionary{TKey, TValue}.Add(TKey, TValue)"/>.
        /// </summary>
        public static object BoxedZero => boxedZero;

        /// <summary>
        /// Constructs a new <see cref="SizeFloat"/> with <see cref="Width"/> = <see cref="float.NegativeInfinity"/> and <see cref="Height"/>
        /// = <see cref="float.NegativeInfinity"/>.
        /// </summary>
        public static SizeFloat Empty
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The fields are set directly because the Width and Height setters reject negative
                // values, and negative infinity is what IsEmpty tests for. Adding a finite size to
                // Empty leaves it negative infinity.
                return new() { width = float.NegativeInfinity, height = float.NegativeInfinity };
            }
        }

        /// <summary>
        /// Gets the value of <see cref="SizeFloat"/> which is the same as the constructor SizeFloat(float.PositiveInfinity,
        /// float.PositiveInfinity).
        /// </summary>
        public static SizeFloat PositiveInfinity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // This value is not empty and HasArea is true, so its Area is positive infinity.
                return new(float.PositiveInfinity, float.PositiveInfinity);
            }
        }

        /// <summary>
        /// Gets the value of <see cref="SizeFloat"/> which is the same as the default constructor SizeFloat{}.
        /// </summary>
        public static SizeFloat Zero
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Zero is (0, 0). It is not empty, but it has no area.
                return default;
            }
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="SizeDouble"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(SizeDouble size)
        {
            // Empty sources become the canonical Empty. Otherwise each component rounds to the
            // nearest float, so 1e39 becomes positive infinity and 16777217.0 becomes 16777216.
            if (!size.IsEmpty)
            {
                return new((float)size.width, (float)size.height);
            }
            else
            {
                return Empty;
            }
        }

        /// <summary>
        /// Allows an implicit conversion of a <see cref="SizeInt32"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeFloat(SizeInt32 size)
        {
            if (!size.IsEmpty)
            {
                // Values above 2^24 in magnitude may not be representable as float and round to
                // the nearest one.
                return new(size.width, size.height);
            }
            else
            {
                return Empty;
            }
        }

        /// <summary>
        /// Allows an implicit conversion of a <see cref="SizeInt64"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeFloat(SizeInt64 size)
        {
            if (!size.IsEmpty)
            {
                // Values above 2^24 in magnitude may round to the nearest float.
                return new(size.width, size.height);
            }
            else
            {
                return Empty;
            }
        }

        /// <summary>
        /// Allows an implicit conversion of a System.Drawing.Size to a SizeFloat.
        /// Most other code in Paint.NET uses the SizeFloat structure instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeFloat(System.Drawing.Size size)
        {
            // System.Drawing.Size components are int, so 16777217 becomes 16777216. There is no
            // emptiness check, so negative components pass through.
            return new(size.Width, size.Height);
        }

        /// <summary>
        /// Allows an implicit conversion of a System.Drawing.SizeF to a SizeFloat.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator SizeFloat(System.Drawing.SizeF size)
        {
            // A plain copy with no emptiness mapping, so negative components stay as they are.
            return new(size.Width, size.Height);
        }

        /// <summary>
        /// Allows an implicit conversion of a SizeFloat to a System.Drawing.SizeF.
        /// Most other code in Paint.NET uses the SizeFloat structure instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator System.Drawing.SizeF(SizeFloat size)
        {
            // Both types hold float components, so this copy is exact.
            return new (size.Width, size.Height);
        }

        /// <summary>
        /// Allows an explicit conversion of a WPF System.Windows.Size to a SizeFloat.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(System.Windows.Size size)
        {
            // Routing through SizeDouble applies its emptiness mapping, so WPF Size.Empty arrives
            // as SizeFloat.Empty. Finite components round to the nearest float.
            return (SizeFloat)(SizeDouble)size;
        }

        /// <summary>
        /// Allows an implicit conversion of a SizeFloat to a WPF System.Windows.Size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator System.Windows.Size(SizeFloat size)
        {
            // The final step uses the WPF Size constructor, which throws ArgumentException for
            // negative values, Empty included.
            return (System.Windows.Size)(SizeDouble)size;
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Point2Double"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(Point2Double pt)
        {
            // this halves the bitwidth without any problems with NaNs
            return new((float)pt.x, (float)pt.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Point2Float"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(Point2Float pt)
        {
            return new(pt.x, pt.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Point2Int32"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(Point2Int32 pt)
        {
            // There is no sign check. Large values round to the nearest float, and negative ones
            // give an empty size.
            return new(pt.x, pt.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Point2Int64"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(Point2Int64 pt)
        {
            // Magnitudes above 2^24 may round to the nearest float.
            return new(pt.x, pt.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Vector2Double"/> to a <see cref="SizeFloat"/>.
        /// Data is truncated in constructing the SizeFloat.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(Vector2Double vec)
        {
            // The cast rounds each component to the nearest float. Values beyond the float range
            // become infinity.
            return new((float)vec.x, (float)vec.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Vector2Float"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(Vector2Float vec)
        {
            return new(vec.x, vec.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Vector2Int32"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(Vector2Int32 vec)
        {
            // Components are copied with no sign check. Large magnitudes round to the nearest
            // float.
            return new(vec.x, vec.y);
        }

        /// <summary>
        /// Allows an explicit conversion of a <see cref="Vector2Int64"/> to a <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator SizeFloat(Vector2Int64 vec)
        {
            return new(vec.x, vec.y);
        }

        /// <summary>
        /// Adds the sizes component-wise.
        /// </summary>
        public static SizeFloat operator +(SizeFloat size, SizeFloat delta)
        {
            // Adding positive infinity to Empty gives NaN components, which IsEmpty reports as not
            // empty.
            return new(size.Width + delta.Width, size.Height + delta.Height);
        }

        /// <summary>
        /// Subtracts the sizes component-wise.
        /// </summary>
        public static SizeFloat operator -(SizeFloat size, SizeFloat delta)
        {
            // The result is not clamped at zero. (3, 4) - (5, 1) gives (-2, 4), which is empty.
            return new(size.Width - delta.Width, size.Height - delta.Height);
        }

        /// <summary>
        /// Multiplies this instance by the given scale, on both dimensions.
        /// </summary>
        public static SizeFloat operator *(SizeFloat size, float scale)
        {
            // A positive finite scale keeps Empty empty, while a scale of 0 turns it into NaN
            // components. Large products overflow to infinity sooner than in SizeDouble.
            return new(size.Width * scale, size.Height * scale);
        }

        /// <summary>
        /// Multiplies this instance by the given scale, component-wise.
        /// </summary>
        public static SizeFloat operator *(SizeFloat size, Vector2Float scale)
        {
            // A negative scale component flips that component's sign and makes the result empty.
            return new(size.Width * scale.X, size.Height * scale.Y);
        }

        /// <summary>
        /// Gets or sets the width component of this SizeFloat.
        /// </summary>
        public float Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            readonly get
            {
                return this.width;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // Only the setters check the sign. The constructor, Create, Empty and the
                // operators do not.
                Diagnostics.Validate.IsNotNegative(value);

                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height component of this SizeFloat.
        /// </summary>
        public float Height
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
        public readonly float Area
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // HasArea is false for zero, negative and NaN components. Empty therefore gives 0
                // rather than the positive infinity that -inf * -inf would give.
                if (!this.HasArea)
                {
                    return 0;
                }

                // Float multiplication can overflow even for finite components. 1e20f * 1e20f is
                // positive infinity.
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
                // NaN compares false, so a NaN component is neither empty nor has area.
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
                // float.IsInteger is false for infinities and NaN.
                return float.IsInteger(width) && float.IsInteger(height);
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
                // Negative zero compares equal to 0, so it counts as zero.
                return this == Zero;
            }
        }

        /// <summary>
        /// Returns a <see cref="SizeFloat"/> with <see cref="Width"/> and <see cref="Height"/> being the
        /// minimum of the two size's width and height.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static SizeFloat Min(SizeFloat size1, SizeFloat size2)
        {
            // Each component is chosen independently, so Min((3, 5), (4, 2)) gives (3, 2). A NaN
            // input yields NaN.
            return new(Math.Min(size1.width, size2.width), Math.Min(size1.height, size2.height));
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SizeFloat"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SizeFloat(float width, float height)
        {
            // There is no validation, so negative and NaN values are stored as given.
            this.width = width;
            this.height = height;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static SizeFloat ISize<SizeFloat, float>.Create(float width, float height)
        {
            // Generic code builds sizes through this, with the same unchecked construction as the
            // public constructor.
            return new(width, height);
        }

        /// <summary>
        /// Returns true if both this instance and the other are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly bool Equals(SizeFloat other)
        {
            // float.Equals treats NaN as equal to NaN, unlike ==. This keeps Equals reflexive for
            // hashing.
            return this.width.Equals(other.width) && this.height.Equals(other.height);
        }

        /// <summary>
        /// Returns true if both this instance and obj are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override readonly bool Equals(object? obj)
        {
            return EquatableUtil.Equals<SizeFloat, object>(this, obj);
        }

        /// <summary>
        /// Returns true if lhs and rhs are equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(SizeFloat lhs, SizeFloat rhs)
        {
            // IEEE comparison: NaN never equals anything, including itself.
            return lhs.width == rhs.width && lhs.height == rhs.height;
        }

        /// <summary>
        /// Returns true if lhs and rhs are not equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(SizeFloat lhs, SizeFloat rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Returns true if each component of 'a' is equal to the corresponding component of 'b'.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(SizeFloat a, SizeInt32 b)
        {
            // The SizeInt32 is converted first. An empty one becomes Empty, so it matches only a
            // SizeFloat with both components at negative infinity. Large values round, so inputs
            // that differ before conversion can compare equal.
            return a == (SizeFloat)b;
        }

        /// <summary>
        /// Returns true if any component of 'a' is not equal to the corresponding component of 'b'.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(SizeFloat a, SizeInt32 b)
        {
            // Uses the SizeFloat inequality, so NaN components always compare unequal.
            return a != (SizeFloat)b;
        }

        /// <summary>
        /// Returns true if each component of 'a' is equal to the corresponding component of 'b'.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(SizeInt32 a, SizeFloat b)
        {
            // The conversion happens on the left here, with the same emptiness mapping and
            // rounding as the overload above.
            return (SizeFloat)a == b;
        }

        /// <summary>
        /// Returns true if any component of 'a' is not equal to the corresponding component of 'b'.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(SizeInt32 a, SizeFloat b)
        {
            return (SizeFloat)a != b;
        }

        /// <summary>
        /// Returns true if each component of 'a' is equal to the corresponding component of 'b'.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(SizeFloat a, System.Drawing.SizeF b)
        {
            // The SizeF conversion is a plain copy with no emptiness mapping, so negative
            // components are compared as they are.
            return a == (SizeFloat)b;
        }

        /// <summary>
        /// Returns true if any component of 'a' is not equal to the corresponding component of 'b'.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(SizeFloat a, System.Drawing.SizeF b)
        {
            // Negates the matching == overload so that the pair always agrees.
            return !(a == b);
        }

        /// <summary>
        /// Returns true if each component of 'a' is equal to the corresponding component of 'b'.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(System.Drawing.SizeF a, SizeFloat b)
        {
            return (SizeFloat)a == b;
        }

        /// <summary>
        /// Returns true if any component of 'a' is not equal to the corresponding component of 'b'.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(System.Drawing.SizeF a, SizeFloat b)
        {
            // Negates the matching == overload so that the pair always agrees.
            return !(a == b);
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
        public static SizeFloat Parse(string source)
        {
            // Parsing goes through SizeImpl, which is shared with SizeDouble through its type
            // parameters.
            return SizeImpl<SizeFloat, float>.Parse(source);
        }

        /// <inheritdoc/>
        public static SizeFloat Parse(string source, IFormatProvider? provider)
        {
            return SizeImpl<SizeFloat, float>.Parse(source, provider);
        }

        /// <inheritdoc/>
        public static bool TryParse(string? s, out SizeFloat result)
        {
            return SizeImpl<SizeFloat, float>.TryParse(s, out result);
        }

        /// <inheritdoc/>
        public static bool TryParse(string? s, IFormatProvider? provider, out SizeFloat result)
        {
            return SizeImpl<SizeFloat, float>.TryParse(s, provider, out result);
        }

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        public override readonly string ToString()
        {
            // Passing this by in reference avoids copying the struct for the call.
            return SizeImpl<SizeFloat, float>.ToString(in this);
        }

        /// <inheritdoc/>
        public readonly string ToString(IFormatProvider? provider)
        {
            return SizeImpl<SizeFloat, float>.ToString(in this, provider);
        }

        /// <inheritdoc/>
        public readonly string ToString(string? format, IFormatProvider? provider)
        {
            return SizeImpl<SizeFloat, float>.ToString(in this, format, provider);
        }
    }
}
