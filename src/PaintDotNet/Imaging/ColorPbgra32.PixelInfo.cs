/*
 * Gives ColorPbgra32 its text form and parsing, and answers the pixel-description queries as a
 * four-channel, unsigned-integer, premultiplied BGRA format that supports transparency. Text is
 * always written and read with the invariant culture. The IParsable and ISpanParsable members
 * forward to the span-based Parse and TryParse and ignore any format provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PaintDotNet.Markup;

namespace PaintDotNet.Imaging;

// The pixel-info members that INaturalPixelInfo<ColorPbgra32> asks for beyond those in
// ColorPbgra32.cs, and the text form: "B, G, R, A", premultiplied values as stored.
partial struct ColorPbgra32
    : IRgbaPixelInfo<ColorPbgra32>
{
    public override readonly string ToString() => string.Create(CultureInfo.InvariantCulture, $"{this.B}, {this.G}, {this.R}, {this.A}");

    public static ColorPbgra32 Parse(ReadOnlySpan<char> s) =>
        TryParse(s, out ColorPbgra32 result) ? result : throw new FormatException($"Input string '{s.ToString()}' was not in a correct format for a {nameof(ColorPbgra32)}.");

    /// <summary>
    /// Reads exactly four byte tokens in B, G, R, A order, then runs the tokenizer's
    /// TryLastTokenRequired check. Any failure leaves result at default and returns false, and
    /// Parse turns that into a FormatException.
    /// </summary>
    public static bool TryParse(ReadOnlySpan<char> s, [MaybeNullWhen(false)] out ColorPbgra32 result)
    {
        TokenizerHelper th = new(s, CultureInfo.InvariantCulture);
        if (th.TryParseNextToken(out byte b)
            && th.TryParseNextToken(out byte g)
            && th.TryParseNextToken(out byte r)
            && th.TryParseNextToken(out byte a)
            && th.TryLastTokenRequired())
        {
            result = FromBgra(b, g, r, a);
            return true;
        }

        // A failed parse always yields the all-zero value, never a partly filled one.
        result = default;
        return false;
    }

    static ColorPbgra32 ISpanParsable<ColorPbgra32>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider) => Parse(s);

    static bool ISpanParsable<ColorPbgra32>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out ColorPbgra32 result) => TryParse(s, out result);

    static ColorPbgra32 IParsable<ColorPbgra32>.Parse(string s, IFormatProvider? provider) => Parse(s.AsSpan());

    /// <summary>
    /// AsSpan turns a null string into an empty span, so null is judged by TryParse instead of
    /// throwing here.
    /// </summary>
    static bool IParsable<ColorPbgra32>.TryParse(string? s, IFormatProvider? provider, out ColorPbgra32 result) => TryParse(s.AsSpan(), out result);

    readonly int IPixelInfo.ChannelCount => 4;

    readonly PixelFormatNumericRepresentation IPixelInfo.NumericRepresentation => PixelFormatNumericRepresentation.UnsignedInteger;

    readonly bool IPixelInfo.SupportsTransparency => true;

    readonly RgbaFormat IRgbaPixelInfo.RgbaFormat => RgbaFormat.Pbgra;

    /// <summary>
    /// Has an empty body; it only satisfies the IInternalImpl member.
    /// </summary>
    readonly void IInternalImpl.InternalImplementationOnly()
    {
    }
}
