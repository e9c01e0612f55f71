using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// An immutable snapshot of a laid-out text block's measurements. Equality and hashing cover every
/// field, including lineCount, which has no public accessor.
/// </summary>
public readonly struct TextMetrics
    : IEquatable<TextMetrics>
{
    private readonly float left;
    private readonly float top;
    private readonly float width;
    private readonly float widthIncludingTrailingWhitespace;
    private readonly float height;
    private readonly float layoutWidth;
    private readonly float layoutHeight;
    private readonly int maxBidiReorderingDepth;
    private readonly int lineCount;
    private readonly float heightIncludingTrailingWhitespace;

    public float Left => left;

    public float Top => top;

    /// <summary>
    /// The width of the text block, up to and excluding any trailing whitespace.
    /// </summary>
    public float Width => width;

    /// <summary>
    /// The width of the text block, including any trailing whitespace.
    /// </summary>
    public float WidthIncludingTrailingWhitespace => widthIncludingTrailingWhitespace;

    /// <summary>
    /// The max of <see cref="Width"/> and <see cref="WidthIncludingTrailingWhitespace"/>.
    /// </summary>
    public float WidthMax => Math.Max(Width, WidthIncludingTrailingWhitespace);

    /// <summary>
    /// The height of the text block, up to and excluding any trailing whitespace.
    /// </summary>
    public float Height => height;

    /// <summary>
    /// The height of the text block, including any trailing whitespace.
    /// </summary>
    public float HeightIncludingTrailingWhitespace => heightIncludingTrailingWhitespace;

    /// <summary>
    /// The max of <see cref="Height"/> and <see cref="HeightIncludingTrailingWhitespace"/>.
    /// </summary>
    public float HeightMax => Math.Max(Height, HeightIncludingTrailingWhitespace);

    /// <summary>
    /// The sizes of the text block, up to and excluding any trailing whitespace.
    /// </summary>
    public SizeFloat Size => new(Width, Height);

    /// <summary>
    /// The sizes of the text block, including any trailing whitespace.
    /// </summary>
    public SizeFloat SizeMax => new(WidthMax, HeightMax);

    public float LayoutWidth => layoutWidth;

    public float LayoutHeight => layoutHeight;

    public SizeFloat LayoutSize => new(LayoutWidth, LayoutHeight);

    public int MaxBidiReorderingDepth => maxBidiReorderingDepth;

    internal TextMetrics(
        float left,
        float top,
        float width,
        float widthIncludingTrailingWhitespace,
        float height,
        float heightIncludingTrailingWhitespace,
        float layoutWidth,
        float layoutHeight,
        int maxBidiReorderingDepth,
        int lineCount)
    {
        this.left = left;
        this.top = top;
        this.width = width;
        this.widthIncludingTrailingWhitespace = widthIncludingTrailingWhitespace;
        this.height = height;
        this.layoutWidth = layoutWidth;
        this.layoutHeight = layoutHeight;
        this.maxBidiReorderingDepth = maxBidiReorderingDepth;
        this.lineCount = lineCount;
        // The argument order differs from the field order. heightIncludingTrailingWhitespace comes
        // sixth among the parameters but is stored last.
        this.heightIncludingTrailingWhitespace = heightIncludingTrailingWhitespace;
    }

    public bool Equals(TextMetrics other) => Equals(in other);

    /// <summary>
    /// The `in` overload wins at call sites so the ten-field struct is not copied. The by-value
    /// overload forwards to it.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public bool Equals(in TextMetrics other)
    {
        // float.Equals treats NaN as equal to NaN, but the == operator below does not. A metric
        // holding NaN therefore equals itself here but not through ==.
        return left.Equals(other.left)
            && top.Equals(other.top)
            && width.Equals(other.width)
            && widthIncludingTrailingWhitespace.Equals(other.widthIncludingTrailingWhitespace)
            && height.Equals(other.height)
            && layoutWidth.Equals(other.layoutWidth)
            && layoutHeight.Equals(other.layoutHeight)
            && maxBidiReorderingDepth.Equals(other.maxBidiReorderingDepth)
            && lineCount.Equals(other.lineCount)
            && heightIncludingTrailingWhitespace.Equals(other.heightIncludingTrailingWhitespace);
    }

    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public static bool operator ==(in TextMetrics a, in TextMetrics b) =>
        a.left == b.left
            && a.top == b.top
            && a.width == b.width
            && a.widthIncludingTrailingWhitespace == b.widthIncludingTrailingWhitespace
            && a.height == b.height
            && a.layoutWidth == b.layoutWidth
            && a.layoutHeight == b.layoutHeight
            && a.maxBidiReorderingDepth == b.maxBidiReorderingDepth
            && a.lineCount == b.lineCount
            && a.heightIncludingTrailingWhitespace == b.heightIncludingTrailingWhitespace;

    public static bool operator !=(in TextMetrics a, in TextMetrics b) => !(a == b);

    public override int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            left.GetHashCode(),
            top.GetHashCode(),
            width.GetHashCode(),
            widthIncludingTrailingWhitespace.GetHashCode(),
            height.GetHashCode(),
            layoutWidth.GetHashCode(),
            layoutHeight.GetHashCode(),
            maxBidiReorderingDepth.GetHashCode(),
            lineCount.GetHashCode(),
            heightIncludingTrailingWhitespace.GetHashCode());
    }
}
