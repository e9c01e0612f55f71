using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a 2-channel pixel with 16-bit unsigned integer components.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ColorGenericXY32
    : IEquatable<ColorGenericXY32>,
      INaturalPixelInfo<ColorGenericXY32>,
      ISpanParsable<ColorGenericXY32>
{
    /// <summary>
    /// Sequential layout puts x at byte offset 0 and y at offset 2, so the struct is exactly 4
    /// bytes, matching BytesPerPixel. Swapping these two fields swaps the channel order in pixel
    /// memory.
    /// </summary>
    internal ushort x;
    internal ushort y;

    /// <summary>
    /// Gets or sets this pixel's <c>X</c> channel.
    /// </summary>
    public ushort X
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
    public ushort Y
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        readonly get => this.y;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set => this.y = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorGenericXY32"/> struct.
    /// </summary>
    /// <param name="x">This pixel's <c>X</c> channel.</param>
    /// <param name="y">This pixel's <c>Y</c> channel.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorGenericXY32(ushort x, ushort y)
    {
        this.x = x;
        this.y = y;
    }

    /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly bool Equals(ColorGenericXY32 other) => this == other;

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc cref="object.Equals(object?, object?)"/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool operator ==(ColorGenericXY32 a, ColorGenericXY32 b) => a.x == b.x && a.y == b.y;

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
    public static bool operator !=(ColorGenericXY32 a, ColorGenericXY32 b) => !(a == b);

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override readonly int GetHashCode() => HashCode.Combine(this.x, this.y);

    /// <inheritdoc/>
    public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{X}, {Y}");

    /// <summary>
    /// Converts the string representation of a specified characters to its <see cref="ColorGenericXY32"/> equivalent.
    /// </summary>
    /// <param name="s">A read-only character span that contains the string representation of a color.</param>
    /// <returns>A <see cref="ColorGenericXY32"/> equivalent of the color contained in <paramref name="s"/>.</returns>
    /// <exception cref="FormatException">
    /// <paramref name="s"/> was not in a valid format.
    /// </exception>
    public static ColorGenericXY32 Parse(ReadOnlySpan<char> s)
    {
        // This only turns a false result from TryParse into an exception, so both accept exactly
        // the same inputs.
        if (!TryParse(s, out ColorGenericXY32 result))
        {
            throw new FormatException($"Input string '{s}' was not in a correct format for a {nameof(ColorGenericXY32)}.");
        }

        return result;
    }

    /// <summary>
    /// Converts the string representation of a specified value to its ColorGenericXY32 equivalent.
    /// </summary>
    /// <param name="s">The string to parse.</param>
    /// <returns>
    /// A <see cref="ColorGenericXY32"/> equivalent of the color contained in <paramref name="s"/>.
    /// </returns>
    /// <exception cref="FormatException">
    /// <paramref name="s"/> for the value has an invalid format.
    /// </exception>
    public static ColorGenericXY32 Parse(string s) => Parse(s.AsSpan());

    /// <summary>
    /// Tries to convert a specified read-only characters to its <see cref="ColorGenericXY32"/> equivalent.
    /// </summary>
    /// <param name="s">A read-only character span containing a color to convert.</param>
    /// <param name="result">When this method returns, contains the <see cref="ColorGenericXY32"/> equivalent of the value contained in
    /// <paramref name="s"/> if the conversion succeeded, or zero if the conversion failed. 
    /// This parameter is passed uninitialized; any value originally supplied in result will be overwritten.</param>
    /// <returns><see langword="true"/> if <paramref name="s"/> was converted successfully; otherwise, <see langword="false"/>.</returns>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorGenericXY32 result)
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

        // X is read before Y, the same order ToString writes them, so "1000, 65535" gives X = 1000
        // and Y = 65535. If the first token fails, the second is never attempted.
        if (th.TryParseNextToken(null, out ushort x) &&
            th.TryParseNextToken(null, out ushort y))
        {
            result = new ColorGenericXY32(x, y);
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
    /// Tries to convert a specified read-only characters to its <see cref="ColorGenericXY32"/> equivalent.
    /// </summary>
    /// <param name="s">A string containing a color to convert.</param>
    /// <param name="result">When this method returns, contains the <see cref="ColorGenericXY32"/> equivalent of the value contained in
    /// <paramref name="s"/> if the conversion succeeded, or zero if the conversion failed. 
    /// This parameter is passed uninitialized; any value originally supplied in result will be overwritten.</param>
    /// <returns><see langword="true"/> if <paramref name="s"/> was converted successfully; otherwise, <see langword="false"/>.</returns>
    public static bool TryParse(string s, [MaybeNullWhen(false)] out ColorGenericXY32 result) => TryParse(s.AsSpan(), out result);
    #region ISpanParsable<ColorGenericXY32> Members

    /// <summary>
    /// The format provider is ignored; every interface overload forwards to the provider-free
    /// methods.
    /// </summary>
    static ColorGenericXY32 ISpanParsable<ColorGenericXY32>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
        => Parse(s);

    static bool ISpanParsable<ColorGenericXY32>.TryParse(
        ReadOnlySpan<char> s,
        IFormatProvider? provider,
        out ColorGenericXY32 result)
    {
        return TryParse(s, out result);
    }

    #endregion

    #region IParsable<ColorGenericXY32> Members

    /// <summary>
    /// s may be null here; AsSpan maps it to an empty span, so the result is false rather than an
    /// exception.
    /// </summary>
    static bool IParsable<ColorGenericXY32>.TryParse(
        [NotNullWhen(true)] string? s,
        IFormatProvider? provider,
        [MaybeNullWhen(false)] out ColorGenericXY32 result)
    {
        return TryParse(s, out result);
    }

    static ColorGenericXY32 IParsable<ColorGenericXY32>.Parse(
        string s,
        IFormatProvider? provider)
    {
        return Parse(s);
    }

    #endregion

    #region IPixelInfo implementation

    /// <summary>
    /// Bits follow from bytes: 2 channels × 2 bytes = 4 bytes, and 4 × 8 = 32. All three figures
    /// must change together with the field type.
    /// </summary>
    readonly int IPixelInfo.BitsPerPixel => 32;
    readonly int INaturalPixelInfo.BytesPerPixel => 4;
    readonly int IPixelInfo.ChannelCount => 2;
    readonly PixelFormat IPixelInfo.PixelFormat => PixelFormats.GenericXY32;
    /// <summary>
    /// Each channel is a plain unsigned integer from 0 to 65535.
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
