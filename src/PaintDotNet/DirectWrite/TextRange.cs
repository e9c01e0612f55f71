/*
 * Describes a span of text positions as a start and a length, and converts implicitly to and from
 * System.Range. The pair (0, -1) stands for the whole text. Both fields are mutable, and equality
 * and hashing compare both.
 */
using Range = System.Range;

namespace PaintDotNet.DirectWrite;

public struct TextRange
    : IEquatable<TextRange>
{
    private int startPosition;
    private int length;

    /// <summary>
    /// A length of -1 is the whole-text marker, and both Range conversions map it to and from
    /// Range.All.
    /// </summary>
    public static TextRange All => new(0, -1);

    public int StartPosition
    {
        readonly get => startPosition;
        set => startPosition = value;
    }

    public int Length
    {
        readonly get => length;
        set => length = value;
    }

    public TextRange(int startPosition, int length)
    {
        this.startPosition = startPosition;
        this.length = length;
    }

    public readonly bool Equals(TextRange other)
    {
        return startPosition == other.startPosition
            && length == other.length;
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public static bool operator ==(TextRange a, TextRange b) => a.Equals(b);

    public static bool operator !=(TextRange a, TextRange b) => !(a == b);

    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            startPosition.GetHashCode(),
            length.GetHashCode());
    }

    public static implicit operator TextRange(Range range)
    {
        if (range.Equals(Range.All))
        {
            return All;
        }
        else
        {
            // Any range other than Range.All becomes a start and an end-minus-start length, so
            // 3..8 gives start 3 and length 5.
            return new(range.Start.Value, (range.End.Value - range.Start.Value));
        }
    }

    public static implicit operator Range(TextRange textRange)
    {
        if (textRange == All)
        {
            return Range.All;
        }
        else
        {
            // The end is start plus length, so (3, 5) becomes 3..8.
            return new(textRange.StartPosition, (textRange.StartPosition + textRange.Length));
        }
    }
}
