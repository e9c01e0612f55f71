using PaintDotNet.Interop;

namespace PaintDotNet.DirectWrite;
/// <summary>
/// Same layout as TextStrikethrough, with an extra runHeight after offset. The field order must
/// match the native underline data.
/// </summary>
public readonly struct TextUnderline
{
    private readonly float width;
    private readonly float thickness;
    private readonly float offset;
    private readonly float runHeight;
    private readonly ReadingDirection readingDirection;
    private readonly FlowDirection flowDirection;
    private readonly unsafe char* localeName;
    private readonly TextMeasuringMode measuringMode;

    /// <summary>
    /// Width of the underline, measured in DIPs.
    /// </summary>
    public float Width => width;

    /// <summary>
    /// Thickness of the underline, measured in DIPs.
    /// </summary>
    public float Thickness => thickness;

    /// <summary>
    /// Offset of the underline from the baseline, measured in DIPs. The offset is the distance from
    /// the top of the underline to the baseline. A positive offset represents a position below the
    /// baseline and a negative offset is a position above the baseline.
    /// </summary>
    public float Offset => offset;

    /// <summary>
    /// Height of the tallest run where the underline applies.
    /// </summary>
    public float RunHeight => runHeight;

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
            // Scans the native string on each call. The span is valid only while the owning layout
            // is alive, so use GetLocaleName to keep the text.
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
