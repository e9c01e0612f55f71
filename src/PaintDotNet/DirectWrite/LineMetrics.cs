using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// The measurements of one line of a text layout. Fields follow the native DWRITE_LINE_METRICS1 in
/// order and size (the BOOL as a 4-byte value), so the wrappers can reinterpret the native struct
/// as this one.
/// </summary>
public readonly struct LineMetrics
{
    private readonly int length;
    private readonly int trailingWhitespaceLength;
    private readonly int newlineLength;
    private readonly float height;
    private readonly float baseline;
    private readonly BOOL isTrimmed;
    private readonly float leadingBefore;
    private readonly float leadingAfter;

    /// <summary>The number of text positions in the line, including trailing whitespace and newline characters.</summary>
    public int Length => this.length;

    public int TrailingWhitespaceLength => this.trailingWhitespaceLength;

    /// <summary>The number of characters in the newline sequence at the end of the line (0, 1 or 2).</summary>
    public int NewlineLength => this.newlineLength;

    public float Height => this.height;

    /// <summary>The distance from the top of the line to its baseline.</summary>
    public float Baseline => this.baseline;

    /// <summary>True when the line is trimmed, in whole or in part.</summary>
    public bool IsTrimmed => this.isTrimmed;

    public float LeadingBefore => this.leadingBefore;

    public float LeadingAfter => this.leadingAfter;
}
