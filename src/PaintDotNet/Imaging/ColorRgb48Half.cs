using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// Defines an RGB pixel with half-precision floating-point components stored in RGB order.
/// </summary>
 [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 6)]
 public struct ColorRgb48Half
     : INaturalPixelInfo<ColorRgb48Half>,
       IEquatable<ColorRgb48Half>,
       ISpanParsable<ColorRgb48Half>,
       IParsable<ColorRgb48Half>
{
     /// <summary>
     /// Field order fixes the memory layout: r, g, b at byte offsets 0, 2 and 4, and Pack = 1 with
     /// Size = 6 leaves no padding. The indexer and the Rgb48Half pixel format both depend on this,
     /// so reordering the fields changes what index 0 means and how stored pixels are read.
     /// </summary>
     internal Half r;
     internal Half g;
     internal Half b;

    /// <summary>
    /// Gets or sets the red component of this color.
    /// </summary>
     public Half R
     {
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
         readonly get => r;
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
         set => r = value;
     }

    /// <summary>
    /// Gets or sets the green component of this color.
    /// </summary>
     public Half G
     {
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
         readonly get => g;
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
         set => g = value;
     }

    /// <summary>
    /// Gets or sets the blue component of this color.
    /// </summary>
     public Half B
     {
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
         readonly get => b;
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
         set => b = value;
     }

    /// <summary>
    /// Gets or sets the component value at the specified index.
    /// </summary>
     public Half this[int index]
     {
         // The struct is reinterpreted as a span of three Halfs (6 bytes / 2), so index 0 is R, 1
         // is G and 2 is B. Any other index throws IndexOutOfRangeException from the span indexer.
         readonly get => MemoryMarshal.CreateReadOnlySpan(in this, 1).Cast<ColorRgb48Half, Half>()[index];
         // Writes go through a reference to this instance. Called on a temporary copy, such as a
         // value returned from a property, only the copy changes.
         set => MemoryMarshal.CreateSpan(ref this, 1).Cast<ColorRgb48Half, Half>()[index] = value;
     }

    /// <summary>
    /// Gets the perceived intensity of this color in the range [0,1].
    /// </summary>
     public readonly Half Intensity
     {
         // These are the Rec. 601 luma weights, which sum to 1.0. The result stays in [0,1] only
         // when every component is in [0,1]; half floats can hold values outside that range. The
         // sum is computed in float and rounded to Half once. For example, (1, 1, 1) gives 1.0,
         // and pure red gives 0.299 rounded to the nearest Half.
         [MethodImpl(MethodImplOptions.AggressiveInlining)]
         get => (Half)(0.114f * (float)B + 0.587f * (float)G + 0.299f * (float)R);
     }

    /// <summary>
    /// Creates a new instance of <see cref="ColorRgb48Half"/> with the specified channel values.
    /// </summary>
    /// <param name="r">The red component value.</param>
    /// <param name="g">The green component value.</param>
    /// <param name="b">The blue component value.</param>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public ColorRgb48Half(Half r, Half g, Half b)
     {
         this.r = r;
         this.g = g;
         this.b = b;
     }

    /// <summary>
    /// Determines whether this instance is equal to another.
    /// </summary>
    /// <param name="other">The other instance to compare with.</param>
    /// <returns>true if they are equal; otherwise, false.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public readonly bool Equals(ColorRgb48Half other)
     {
         // Half.Equals treats two NaN components as equal, while operator == does not. This keeps
         // Equals reflexive for hashing and dictionary lookups even when a channel holds NaN.
         return
             this.r.Equals(other.r) &&
             this.g.Equals(other.g) &&
             this.b.Equals(other.b);
     }

    /// <summary>
    /// Determines whether this instance is equal to another object.
    /// </summary>
    /// <param name="obj">The object to compare with.</param>
    /// <returns>true if <paramref name="obj"/> is a <see cref="ColorRgb48Half"/> and
    /// is equal to this instance; otherwise, false.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public override readonly bool Equals([NotNullWhen(true)] object? obj)
     {
         return EquatableUtil.Equals(this, obj);
     }

    /// <summary>
    /// Determines whether the specified instances are equal.
    /// </summary>
    /// <param name="lhs">The first instance to compare.</param>
    /// <param name="rhs">The second instance to compare.</param>
    /// <returns>true if lhs and rhs are equal; otherwise, false.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static bool operator ==(ColorRgb48Half lhs, ColorRgb48Half rhs)
     {
         // This uses IEEE comparison, so a color with any NaN component is never == to anything,
         // including itself. Use Equals where NaN must match NaN.
         return
             lhs.r == rhs.r &&
             lhs.g == rhs.g &&
             lhs.b == rhs.b;
     }

    /// <summary>
    /// Determines whether the specified instances are not equal.
    /// </summary>
    /// <param name="lhs">The first instance to compare.</param>
    /// <param name="rhs">The second instance to compare.</param>
    /// <returns>true if lhs and rhs are unequal; otherwise, false.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static bool operator !=(ColorRgb48Half lhs, ColorRgb48Half rhs) => !(lhs == rhs);

    /// <summary>
    /// Returns a value that represents the hash code of this instance.
    /// </summary>
    /// <returns>A hash code for this instance.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public override readonly int GetHashCode()
     {
         // The hash is built from each component's Half.GetHashCode, so it follows Equals rather
         // than ==.
         return
             HashCodeUtil.CombineHashCodes(
                 this.r.GetHashCode(),
                 this.g.GetHashCode(),
                 this.b.GetHashCode());
     }

    /// <summary>
    /// Defines an implicit conversion of a <see cref="ColorGray8"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static implicit operator ColorRgb48Half(ColorGray8 color)
     {
         // A gray source is spread by copying its single converted intensity into all three
         // channels, so the result stays neutral.
         var rg = ColorComponentUtil.Convert8UTo16F(color.Intensity);
         return new (rg, rg, rg);
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorGray16"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
    /// <remarks>This operation may lose precision.</remarks>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorGray16 color)
     {
         var rg = ColorComponentUtil.Convert16UTo16F(color.Intensity);
         return new (rg, rg, rg);
     }

    /// <summary>
    /// Defines an implicit conversion of a <see cref="ColorGray16Half"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static implicit operator ColorRgb48Half(ColorGray16Half color)
     {
         var rg = color.Intensity;
         return new (rg, rg, rg);
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorGray32Float"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
    /// <remarks>This operation may lose precision.</remarks>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorGray32Float color)
     {
         // The float-to-Half cast rounds to the nearest representable value. Magnitudes above
         // 65504 become infinity.
         var rg = (Half)color.Intensity;
         return new(rg, rg, rg);
     }

    /// <summary>
    /// Defines an implicit conversion of a <see cref="ColorBgr24"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static implicit operator ColorRgb48Half(ColorBgr24 color)
     {
         return new (
             ColorComponentUtil.Convert8UTo16F(color.R),
             ColorComponentUtil.Convert8UTo16F(color.G),
             ColorComponentUtil.Convert8UTo16F(color.B));
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorBgr32"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
    /// <remarks>This operation may lose precision.</remarks>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorBgr32 color)
     {
         return new (
             ColorComponentUtil.Convert8UTo16F(color.R),
             ColorComponentUtil.Convert8UTo16F(color.G),
             ColorComponentUtil.Convert8UTo16F(color.B));
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorBgr48"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
    /// <remarks>This operation may lose precision.</remarks>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorBgr48 color)
     {
         return new (
             ColorComponentUtil.Convert16UTo16F(color.R),
             ColorComponentUtil.Convert16UTo16F(color.G),
             ColorComponentUtil.Convert16UTo16F(color.B));
     }

    /// <summary>
    /// Defines an implicit conversion of a <see cref="ColorRgb24"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static implicit operator ColorRgb48Half(ColorRgb24 color)
     {
         return new (
             ColorComponentUtil.Convert8UTo16F(color.R),
             ColorComponentUtil.Convert8UTo16F(color.G),
             ColorComponentUtil.Convert8UTo16F(color.B));
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorRgb32"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
    /// <remarks>This operation may lose precision.</remarks>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorRgb32 color)
     {
         return new (
             ColorComponentUtil.Convert8UTo16F(color.R),
             ColorComponentUtil.Convert8UTo16F(color.G),
             ColorComponentUtil.Convert8UTo16F(color.B));
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorRgb48"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
    /// <remarks>This operation may lose precision.</remarks>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorRgb48 color)
     {
         return new (
             ColorComponentUtil.Convert16UTo16F(color.R),
             ColorComponentUtil.Convert16UTo16F(color.G),
             ColorComponentUtil.Convert16UTo16F(color.B));
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorRgb96Float"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
    /// <remarks>This operation may lose precision.</remarks>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorRgb96Float color)
     {
         // Each component is cast on its own with float-to-Half rounding. Anything above 65504 in
         // magnitude becomes infinity.
         return new(
             (Half)color.R,
             (Half)color.G,
             (Half)color.B);
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorRgb64Half"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorRgb64Half color)
     {
         return color.Rgb;
     }

    /// <summary>
    /// Defines an explicit conversion of a <see cref="ColorRgb128Float"/> to a <see cref="ColorRgb48Half"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>A new instance of <see cref="ColorRgb48Half"/>.</returns>
    /// <remarks>This operation may lose precision.</remarks>
     [MethodImpl(MethodImplOptions.AggressiveInlining)]
     public static explicit operator ColorRgb48Half(ColorRgb128Float color)
     {
         // Same per-component rounding and overflow to infinity as the other float sources.
         return new(
             (Half)color.R,
             (Half)color.G,
             (Half)color.B);
     }

    /// <inheritdoc/>
     public override readonly string ToString()
     {
         // Invariant culture keeps '.' as the decimal mark. Under a culture that uses ',' as the
         // decimal mark, the text would otherwise be ambiguous with the ", " component separator
         // and would not read back through Parse.
         return string.Create(CultureInfo.InvariantCulture, $"{this.R}, {this.G}, {this.B}");
     }

    /// <summary>
    /// Converts the specified span of characters, which contains a string representation of a color, that was created
    /// using "R, G, B" formatting, to its <see cref="ColorRgb48Half"/> equivalent.
    /// </summary>
    /// <param name="s">A span of characters containing the string to convert.</param>
    /// <returns>A <see cref="ColorRgb48Half"/>.</returns>
    /// <exception cref="FormatException">
    /// <paramref name="s"/> is not in a valid format.
    /// </exception>
     public static ColorRgb48Half Parse(ReadOnlySpan<char> s)
     {
         if (!TryParse(s, out var result))
         {
             // The message copies the whole input span into a string, so very long input produces
             // an equally long message.
             throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorRgb48Half)}.");
         }

         return result;
     }

    /// <summary>
    /// Converts the specified string, which contains a string representation of a color, that was created
    /// using "R, G, B" formatting, to its <see cref="ColorRgb48Half"/> equivalent.
    /// </summary>
    /// <param name="s">The string to convert.</param>
    /// <returns>A <see cref="ColorRgb48Half"/>.</returns>
    /// <exception cref="FormatException">
    /// <paramref name="s"/> is not in a valid format.
    /// </exception>
     public static ColorRgb48Half Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// Tries to convert the specified span of characters, which contains a string representation of a color, that was
    /// created using an "R, G, B" formatting, to its <see cref="ColorRgb48Half"/> equivalent.
    /// </summary>
    /// <param name="s">A span of characters containing the string to convert.</param>
    /// <param name="result">When this method returns, contains the parsed color.</param>
    /// <returns>True if the conversion succeeds; False otherwise.</returns>
     public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorRgb48Half result)
     {
         // Empty input fails straight away, before any tokenizing.
         if (s.IsEmpty)
         {
             result = default;
             return false;
         }

        TokenizerHelper th = new(s, null);

         // Components are read in R, G, B order and short-circuit on the first failure. A partial
         // parse never reaches result.
         if (th.TryParseNextToken(null, out Half tmpR) &&
             th.TryParseNextToken(null, out Half tmpG) &&
             th.TryParseNextToken(null, out Half tmpB))
         {
            result = new(tmpR, tmpG, tmpB);
            return true;
         }

         // On failure result is the all-zero default, never a partly filled color.
         result = default;
         return false;
     }

    /// <summary>
    /// Tries to convert the specified string, which contains a string representation of a color, that was
    /// created using an "R, G, B" formatting, to its <see cref="ColorRgb48Half"/> equivalent.
    /// </summary>
    /// <param name="s">The string to convert.</param>
    /// <param name="result">When this method returns, contains the parsed color.</param>
    /// <returns>True if the conversion succeeds; False otherwise.</returns>
     public static bool TryParse(string? s, [MaybeNullWhen(false)] out ColorRgb48Half result)
     {
         // AsSpan on a null string yields an empty span, so null returns false through the
         // empty-input branch instead of throwing.
         return TryParse(s.AsSpan(), out result);
     }

    // ISpanParsable<ColorRgb48Half>
     static ColorRgb48Half ISpanParsable<ColorRgb48Half>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);
     /// <summary>
     /// The provider is ignored, so parsing uses the same fixed format whatever culture the caller
     /// passes.
     /// </summary>
     static bool ISpanParsable<ColorRgb48Half>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorRgb48Half result) => TryParse(s, out result);

    // IParsable<ColorRgb48Half>
     static bool IParsable<ColorRgb48Half>.TryParse(string? s, IFormatProvider? provider, out ColorRgb48Half result) => TryParse(s, out result);
     /// <summary>
     /// The provider is ignored here as well; failures surface as FormatException from Parse.
     /// </summary>
     static ColorRgb48Half IParsable<ColorRgb48Half>.Parse(string s, IFormatProvider? provider) => Parse(s);

    // INaturalPixelInfo<ColorRgb48Half>
     readonly int IPixelInfo.BitsPerPixel => 48;
     /// <summary>
     /// This must stay equal to the StructLayout Size of 6, which is also 48 bits divided by 8.
     /// </summary>
     readonly int INaturalPixelInfo.BytesPerPixel => 6;
     /// <summary>
     /// There are three channels and no alpha, which is why SupportsTransparency is false.
     /// </summary>
     readonly int IPixelInfo.ChannelCount => 3;
     readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.Rgb48Half;
     readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.Float;
     readonly bool IPixelInfo.SupportsTransparency => false;
     readonly void IInternalImpl.InternalImplementationOnly() { }
}
