namespace PaintDotNet.DirectWrite;

/// <summary>
/// Trimming settings that are compared by value. The delimiter is a Unicode code point held as
/// uint, so it can hold characters beyond the BMP.
/// </summary>
public struct TrimmingParameters
    : IEquatable<TrimmingParameters>
{
    private TrimmingGranularity granularity;
    private uint delimiter;
    private int delimiterCount;

    /// <summary>
    /// Gets or sets the granularity used to trim line of text.
    /// </summary>
    public TrimmingGranularity Granularity
    {
        readonly get => granularity;
        set => granularity = value;
    }

    /// <summary>
    /// Gets or sets the character code used as a delimiter signaling the beginning of the
    /// portion of text to keep when using "granularity" trimming values.
    ///
    /// For example, the text "c:\Users\MyName\Desktop\" would contain 5 instances of the
    /// '\' delimiter at various indexes, with delimiterCount=1 meaning "c:\Users\"), and
    /// delimiterCount=2 meaning "c:\Users\MyName\".
    ///
    /// GRANULARITY_CHARACTER is invalid in this context.
    /// </summary>
    public uint Delimiter
    {
        readonly get => delimiter;
        set => delimiter = value;
    }

    /// <summary>
    /// Gets or sets the nth occurrence of the delimiter, starting from the end of the string.
    ///
    /// For example, delimiterCount=0 means nothing is preserved (""), delimiterCount=1 means
    /// keep everything after the last delimiter (e.g., "MyFile.txt"), and delimiterCount=2
    /// means keep after the second-to-last delimiters (e.g., "MyFolder\MyFile.txt").
    ///
    /// GRANULARITY_CHARACTER is invalid in this context.
    /// </summary>
    public int DelimiterCount
    {
        readonly get => delimiterCount;
        set => delimiterCount = value;
    }

    public TrimmingParameters(TrimmingGranularity granularity, uint delimiter, int delimiterCount)
    {
        this.granularity = granularity;
        this.delimiter = delimiter;
        this.delimiterCount = delimiterCount;
    }

    public readonly bool Equals(TrimmingParameters other)
    {
        return granularity == other.granularity
            && delimiter == other.delimiter
            && delimiterCount == other.delimiterCount;
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public static bool operator ==(TrimmingParameters a, TrimmingParameters b) => a.Equals(b);

    public static bool operator !=(TrimmingParameters a, TrimmingParameters b) => !(a == b);

    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            (int)granularity,
            delimiter.GetHashCode(),
            delimiterCount.GetHashCode());
    }
}
