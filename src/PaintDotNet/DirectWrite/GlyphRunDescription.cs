using System;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// The text that a glyph run was shaped from (DWRITE_GLYPH_RUN_DESCRIPTION), over spans of the
/// caller's memory: the locale name, the string, one cluster map entry per character, and the
/// run's position in the text. The default value (an empty string) means no description.
/// </summary>
public readonly ref struct GlyphRunDescription
{
    public ReadOnlySpan<char> LocaleName { get; }
    public ReadOnlySpan<char> String { get; }
    public ReadOnlySpan<ushort> ClusterMap { get; }
    public int TextPosition { get; }

    public GlyphRunDescription(
        ReadOnlySpan<char> localeName,
        ReadOnlySpan<char> @string,
        ReadOnlySpan<ushort> clusterMap,
        int textPosition)
    {
        this.LocaleName = localeName;
        this.String = @string;
        this.ClusterMap = clusterMap;
        this.TextPosition = textPosition;
    }

    /// <summary>
    /// Each character needs exactly one cluster map entry (a string "abc" needs a map of length
    /// 3), and the text position cannot be negative.
    /// </summary>
    public void Validate()
    {
        if (this.ClusterMap.Length != this.String.Length)
        {
            throw new ArgumentException("ClusterMap.Length must equal String.Length");
        }

        if (this.TextPosition < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(TextPosition));
        }
    }
}
