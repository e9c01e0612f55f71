using System;
using System.Globalization;
using System.Text;

namespace PaintDotNet.Markup;

/// <summary>
/// Splits the text form of a value type into its tokens and writes that form back. Tokens are
/// separated by white space and by the list separator, which is a comma, or a semicolon where the
/// culture's decimal separator is itself a comma.
/// </summary>
internal ref struct TokenizerHelper
{
    private readonly ReadOnlySpan<char> source;
    private readonly IFormatProvider? formatProvider;
    private readonly char separator;
    private int position;

    public TokenizerHelper(ReadOnlySpan<char> source)
        : this(source, null)
    {
    }

    public TokenizerHelper(ReadOnlySpan<char> source, IFormatProvider? formatProvider)
    {
        this.source = source;
        this.formatProvider = formatProvider;
        this.separator = GetNumericListSeparator(formatProvider);
        this.position = 0;
    }

    /// <summary>
    /// The list separator: ';' where the decimal separator is ',' (so "1,5;2,5" stays readable),
    /// ',' otherwise.
    /// </summary>
    public static char GetNumericListSeparator(IFormatProvider? provider)
    {
        NumberFormatInfo info = NumberFormatInfo.GetInstance(provider);
        string decimalSeparator = info.NumberDecimalSeparator;
        return (decimalSeparator.Length > 0 && decimalSeparator[0] == ',') ? ';' : ',';
    }

    /// <summary>
    /// Writes the values with the format and provider, joined by the list separator.
    /// </summary>
    public static string ConvertToString<T>(string? format, IFormatProvider? provider, params ReadOnlySpan<T> values)
        where T : IFormattable
    {
        char sep = GetNumericListSeparator(provider);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < values.Length; ++i)
        {
            if (i > 0)
            {
                sb.Append(sep);
            }

            sb.Append(values[i].ToString(format, provider));
        }

        return sb.ToString();
    }

    /// <summary>
    /// The older form, with the values boxed: each is written with the format and provider where it
    /// is formattable, as its plain text otherwise.
    /// </summary>
    public static string ConvertToString(string? format, IFormatProvider? provider, params object[] values)
    {
        char sep = GetNumericListSeparator(provider);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < values.Length; ++i)
        {
            if (i > 0)
            {
                sb.Append(sep);
            }

            sb.Append(values[i] is IFormattable formattable ? formattable.ToString(format, provider) : values[i]?.ToString());
        }

        return sb.ToString();
    }

    /// <summary>
    /// Reads the next token, or returns false when the text has no more tokens. A separator with
    /// no token before it (",,", or a leading ",") is a malformed list and also returns false.
    /// </summary>
    public bool TryNextTokenRequired(out string token)
    {
        if (!TryNextToken(out ReadOnlySpan<char> span))
        {
            token = string.Empty;
            return false;
        }

        token = span.ToString();
        return true;
    }

    public string NextTokenRequired()
    {
        if (!TryNextTokenRequired(out string token))
        {
            throw new InvalidOperationException("Premature end of string");
        }

        return token;
    }

    /// <summary>True when nothing but white space is left after the tokens read so far.</summary>
    public readonly bool TryLastTokenRequired()
    {
        return this.source.Slice(this.position).Trim().IsEmpty;
    }

    public readonly void LastTokenRequired()
    {
        if (!TryLastTokenRequired())
        {
            throw new InvalidOperationException("Extra data encountered");
        }
    }

    public bool TryParseNextToken<T>(out T result)
        where T : IParsable<T>
    {
        return TryParseNextToken(this.formatProvider, out result);
    }

    public bool TryParseNextToken<T>(IFormatProvider? provider, out T result)
        where T : IParsable<T>
    {
        if (!TryNextToken(out ReadOnlySpan<char> token))
        {
            result = default!;
            return false;
        }

        return T.TryParse(token.ToString(), provider ?? this.formatProvider, out result!);
    }

    private bool TryNextToken(out ReadOnlySpan<char> token)
    {
        int i = this.position;
        int length = this.source.Length;

        while (i < length && char.IsWhiteSpace(this.source[i]))
        {
            ++i;
        }

        // A token after the first must be preceded by exactly one separator (white space around
        // it is allowed).
        if (this.position > 0 && i < length && this.source[i] == this.separator)
        {
            ++i;
            while (i < length && char.IsWhiteSpace(this.source[i]))
            {
                ++i;
            }
        }

        int start = i;
        while (i < length && !char.IsWhiteSpace(this.source[i]) && this.source[i] != this.separator)
        {
            ++i;
        }

        if (i == start)
        {
            this.position = i;
            token = default;
            return false;
        }

        token = this.source.Slice(start, i - start);
        this.position = i;
        return true;
    }
}
