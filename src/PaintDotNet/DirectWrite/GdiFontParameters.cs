/*
 * Holds GDI font settings (face name, size, and the bold, italic, underline and strikethrough
 * flags) that GdiSystemFonts turns into sized DirectWrite properties.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.DirectWrite;

internal sealed class GdiFontParameters
{
    internal GdiFontParameters(
        string faceName,
        float size,
        bool isBold,
        bool isItalic,
        bool isUnderline,
        bool isStrikethrough)
    {
        // Only the face name is checked; size is stored without any range check.
        Validate.IsNotNull(faceName);

        this.FaceName = faceName;
        this.Size = size;
        this.IsBold = isBold;
        this.IsItalic = isItalic;
        this.IsUnderline = isUnderline;
        this.IsStrikethrough = isStrikethrough;
    }

    public string FaceName { get; private set; }
    public float Size { get; private set; }
    public bool IsBold { get; private set; }
    public bool IsItalic { get; private set; }
    public bool IsUnderline { get; private set; }
    public bool IsStrikethrough { get; private set; }
}
