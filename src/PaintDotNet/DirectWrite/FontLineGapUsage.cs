namespace PaintDotNet.DirectWrite;

/// <summary>
/// Whether the font's line gap is added to the line height; values equal the native DWRITE_FONT_LINE_GAP_USAGE.
/// </summary>
public enum FontLineGapUsage
{
    Default = 0,
    Disabled = 1,
    Enabled = 2,
}
