using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a 2-channel pixel with 8-bit unsigned integer components.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ColorGenericXY16
    : IEquatable<ColorGenericXY16>,
      INaturalPixelInfo<ColorGenericXY16>,
      ISpanParsable<ColorGenericXY16>
{
    /// <summary>
    /// Sequential layout puts x at byte offset 0 and y at offset 1, so the struct is exactly 2
    /// bytes, matching BytesPerPixel. Swapping these two fields swaps the channel order in pixel
    /// memory.
    /// </summary>
    internal byte x;
    internal byte y;

    /// <summary>
    /// Gets or sets this pixel's <c>X</c> channel.
    /// </summary>
    public byte X
    {
        // A readonly getter can run on readonly or in-parameter instances without the compiler
        // making a defensive copy.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.x;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.x = value;
    }

    /// <summary>
    /// Gets or sets this pixel's <c>Y</c> channel.
    /// </summary>
    public byte Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.y = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorGenericXY16"/> struct.
    /// </summary>
    /// <param name="x">This pixel's <c>X</c> channel.</param>
    /// <param name="y">This pixel's <c>Y</c> channel.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorGenericXY16(byte x, byte y)
    {
        this.x = x;
        this.y = y;
    }

    /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorGenericXY16 other) => this == other;

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc cref="object.Equals(object?, object?)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorGenericXY16 a, ColorGenericXY16 b) => a.x == b.x && a.y == b.y;

    /// <summary>
    /// Determines whether two specified values are unequal.
    /// </summary>
    /// <param name="a">The first value to compare.</param>
    /// <param name="b">The second value to compare.</param>
    /// <returns>
    /// <see langword="true"/> if <paramref name="a"/> and <paramref name="b"/>
    /// have different values; otherwise, <see langword="false"/>.
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator !=(ColorGenericXY16 a, ColorGenericXY16 b) => !(a == b);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCode.Combine(this.x, this.y);

    /// <inheritdoc/>
    public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{X}, {Y}");

    /// <summary>
    /// Converts the string representation of a specified characters to its <see cref="ColorGenericXY16"/> equivalent.
    /// </summary>
    /// <param name="s">A read-only character span that contains the string representation of a color.</param>
    /// <returns>A <see cref="ColorGenericXY16"/> equivalent of the color contained in <paramref name="s"/>.</returns>
    /// <exception cref="FormatException">
    /// <paramref name="s"/> was not in a valid format.
    /// </exception>
    public static ColorGenericXY16 Parse(ReadOnlySpan<char> s)
    {
        // This only turns a false result from TryParse into an exception, so both accept exactly
        // the same inputs.
        if (!TryParse(s, out ColorGenericXY16 result))
        {
            throw new FormatException($"Input string '{s}' was not in a correct format for a {nameof(ColorGenericXY16)}.");
        }

        return result;
    }

    /// <summary>
    /// Converts the string representation of a specified value to its ColorGenericXY16 equivalent.
    /// </summary>
    /// <param name="s">The string to parse.</param>
    /// <returns>
    /// A <see cref="ColorGenericXY16"/> equivalent of the color contained in <paramref name="s"/>.
    /// </returns>
    /// <exception cref="FormatException">
    /// <paramref name="s"/> for the value has an invalid format.
    /// </exception>
    public static ColorGenericXY16 Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// Tries to convert a specified read-only characters to its <see cref="ColorGenericXY16"/> equivalent.
    /// </summary>
    /// <param name="s">A read-only character span containing a color to convert.</param>
    /// <param name="result">When this method returns, contains the <see cref="ColorGenericXY16"/> equivalent of the value contained in
    /// <paramref name="s"/> if the conversion succeeded, or zero if the conversion failed. 
    /// This parameter is passed uninitialized; any value originally supplied in result will be overwritten.</param>
    /// <returns><see langword="true"/> if <paramref name="s"/> was converted successfully; otherwise, <see langword="false"/>.</returns>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorGenericXY16 result)
    {
        // An empty span fails at once with both channels zero. A null string also arrives here as
        // an empty span, because AsSpan on null yields an empty span. So Parse(null) throws
        // FormatException, not ArgumentNullException.
        if (s.IsEmpty)
        {
            result = default;
            return false;
        }

        TokenizerHelper th = new(s, formatProvider: null);

        // X is read before Y, the same order ToString writes them, so "12, 200" gives X = 12 and Y
        // = 200. If the first token fails, the second is never attempted.
        if (th.TryParseNextToken(null, out byte x) &&
            th.TryParseNextToken(null, out byte y))
        {
            result = new ColorGenericXY16(x, y);
            return true;
        }
        else
        {
            // Any failure yields default, with both channels zero, even when X was read before Y
            // failed. A half-filled pixel never escapes.
            result = default;
            return false;
        }
    }

    /// <summary>
    /// Tries to convert a specified read-only characters to its <see cref="ColorGenericXY16"/> equivalent.
    /// </summary>
    /// <param name="s">A string containing a color to convert.</param>
    /// <param name="result">When this method returns, contains the <see cref="ColorGenericXY16"/> equivalent of the value contained in
    /// <paramref name="s"/> if the conversion succeeded, or zero if the conversion failed. 
    /// This parameter is passed uninitialized; any value originally supplied in result will be overwritten.</param>
    /// <returns><see langword="true"/> if <paramref name="s"/> was converted successfully; otherwise, <see langword="false"/>.</returns>
    public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorGenericXY16 result) => TryParse(s.AsSpan(), out result);
    #region ISpanParsable<ColorGenericXY16> Members

    /// <summary>
    /// The format provider is ignored; every interface overload forwards to the provider-free
    /// methods.
    /// </summary>
    static ColorGenericXY16 ISpanParsable<ColorGenericXY16>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        => Parse(s);

    static bool ISpanParsable<ColorGenericXY16>.TryParse(
        ReadOnlySpan<char> s,
        IFormatProvider? provider,
        out ColorGenericXY16 result)
    {
        return TryParse(s, out result);
    }

    #endregion

    #region IParsable<ColorGenericXY16> Members

    /// <summary>
    /// s may be null here; AsSpan maps it to an empty span, so the result is false rather than an
    /// exception.
    /// </summary>
    static bool IParsable<ColorGenericXY16>.TryParse(
        [NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out ColorGenericXY16 result)
    {
        return TryParse(s, out result);
    }

    static ColorGenericXY16 IParsable<ColorGenericXY16>.Parse(
        string s,
        IFormatProvider? provider)
    {
        return Parse(s);
    }

    #endregion

    #region IPixelInfo implementation

    /// <summary>
    /// Bits follow from bytes: 2 bytes × 8 = 16. All three figures must change together with the
    /// field type.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 16;
    readonly int INaturalPixelInfo.BytesPerPixel => 2;
    readonly int IPixelInfo.ChannelCount => 2;
    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.GenericXY16;
    /// <summary>
    /// Each channel is a plain unsigned integer from 0 to 255.
    /// </summary>
    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;
    readonly bool IPixelInfo.SupportsTransparency => false;

    /// <summary>
    /// The body stays empty; the member only has to exist to satisfy IInternalImpl.
    /// </summary>
    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }

    #endregion
}
