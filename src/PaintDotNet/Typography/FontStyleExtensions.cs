/*
 * Maps a System.Drawing.FontStyle bitmask to FontStyleFlags. It tests each of bold, italic,
 * underline and strikeout in turn and ORs in the matching flag.
 */
using System.Windows;

namespace PaintDotNet.Typography
{
    public static class FontStyleExtensions
    {
        public static FontStyleFlags ToFontStyleFlags(this System.Drawing.FontStyle fontStyle)
        {
            // Starting from Regular means an input with none of the four bits returns Regular
            // unchanged. Any other input bits are ignored.
            FontStyleFlags fontStyleFlags = FontStyleFlags.Regular;

            if ((fontStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
            {
                fontStyleFlags |= FontStyleFlags.Bold;
            }

            if ((fontStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
            {
                fontStyleFlags |= FontStyleFlags.Italic;
            }

            if ((fontStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
            {
                fontStyleFlags |= FontStyleFlags.Underline;
            }

            if ((fontStyle & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
            {
                fontStyleFlags |= FontStyleFlags.Strikeout;
            }

            return fontStyleFlags;
        }
    }
}
