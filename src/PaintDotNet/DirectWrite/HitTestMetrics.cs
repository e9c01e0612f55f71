using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Where a hit-tested range of text lies: its first text position and length, and the box it
/// covers. Fields follow the native DWRITE_HIT_TEST_METRICS in order and size (the BOOLs as 4-byte
/// values), so the wrappers can reinterpret the native struct as this one.
/// </summary>
public readonly struct HitTestMetrics
    : IEquatable<HitTestMetrics>
{
    private readonly int textPosition;
    private readonly int length;
    private readonly float left;
    private readonly float top;
    private readonly float width;
    private readonly float height;
    private readonly int bidiLevel;
    private readonly BOOL isText;
    private readonly BOOL isTrimmed;

    /// <summary>The first text position within the hit region.</summary>
    public int TextPosition => this.textPosition;

    /// <summary>The number of text positions within the hit region.</summary>
    public int Length => this.length;

    public float Left => this.left;

    public float Top => this.top;

    public float Width => this.width;

    public float Height => this.height;

    /// <summary>The bidirectional level of the text; odd levels run right to left.</summary>
    public int BidiLevel => this.bidiLevel;

    /// <summary>False for an inline object or a region past the end of the text.</summary>
    public bool IsText => this.isText;

    /// <summary>True when the range is trimmed away (hidden behind an ellipsis, for example).</summary>
    public bool IsTrimmed => this.isTrimmed;

    public HitTestMetrics(int textPosition, int length, float left, float top, float width, float height, int bidiLevel, bool isText, bool isTrimmed)
    {
        this.textPosition = textPosition;
        this.length = length;
        this.left = left;
        this.top = top;
        this.width = width;
        this.height = height;
        this.bidiLevel = bidiLevel;
        this.isText = isText;
        this.isTrimmed = isTrimmed;
    }

    public bool Equals(HitTestMetrics other) =>
        this.textPosition == other.textPosition &&
        this.length == other.length &&
        this.left.Equals(other.left) &&
        this.top.Equals(other.top) &&
        this.width.Equals(other.width) &&
        this.height.Equals(other.height) &&
        this.bidiLevel == other.bidiLevel &&
        this.IsText == other.IsText &&
        this.IsTrimmed == other.IsTrimmed;

    public override bool Equals(object? obj) => obj is HitTestMetrics other && Equals(other);

    public override int GetHashCode() => HashCodeUtil.CombineHashCodes(
        this.textPosition,
        this.length,
        this.left.GetHashCode(),
        this.top.GetHashCode(),
        this.width.GetHashCode(),
        this.height.GetHashCode(),
        this.bidiLevel,
        this.IsText ? 1 : 0,
        this.IsTrimmed ? 1 : 0);

    public static bool operator ==(HitTestMetrics left, HitTestMetrics right) => left.Equals(right);

    public static bool operator !=(HitTestMetrics left, HitTestMetrics right) => !left.Equals(right);
}
