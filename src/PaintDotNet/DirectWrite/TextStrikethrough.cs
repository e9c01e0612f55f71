using PaintDotNet.Interop;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Mirrors the native strikethrough data field by field. The layout must match because the raw
/// localeName pointer is copied as is.
/// </summary>
public readonly struct TextStrikethrough
{
    private readonly float width;
    private readonly float thickness;
    private readonly float offset;
    private readonly ReadingDirection readingDirection;
    private readonly FlowDirection flowDirection;
    private readonly unsafe char* localeName;
    private readonly TextMeasuringMode measuringMode;

    /// <summary>
    /// Width of the strikethrough, measured in DIPs.
    /// </summary>
    public float Width => width;

    /// <summary>
    /// Thickness of the strikethrough, measured in DIPs.
    /// </summary>
    public float Thickness => thickness;

    /// <summary>
    /// Offset of the strikethrough from the baseline, measured in DIPs. The offset is
    /// the distance from the top of the strikethrough to the baseline. A positive offset
    /// represents a position below the baseline and a negative offset is a position above
    /// the baseline.
    /// </summary>
    public float Offset => offset;

    public ReadingDirection ReadingDirection => readingDirection;

    /// <summary>
    /// The direction that is used for line progression.
    /// </summary>
    public FlowDirection FlowDirection => flowDirection;

    /// <summary>
    /// Gets the locale name of the text.
    /// </summary>
    /// <remarks>
    /// The underlying buffer lasts only as long as the underlying <see cref="TextLayout"/>.
    /// </remarks>
    public unsafe ReadOnlySpan<char> LocaleName
    {
        get
        {
            // Scans the native string for its terminator on every access. The span points into the
            // layout's memory and must not be kept past the layout's lifetime.
            var length = WindowsUtil.GetStringLength(localeName);
            return new(localeName, length);
        }
    }

    /// <summary>
    /// Gets the locale name of the text.
    /// </summary>
    public unsafe string GetLocaleName() => new(localeName);

    public TextMeasuringMode MeasuringMode => measuringMode;
}
