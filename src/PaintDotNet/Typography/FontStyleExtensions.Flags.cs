/*
 * Defines font style bits that combine with bitwise OR, plus extension methods that test each bit
 * and convert the combination to the System.Drawing FontStyle used by GDI+.
 */
using System;

namespace PaintDotNet.Typography
{
    [Flags]
    public enum FontStyleFlags
    {
        /// <summary>
        /// Zero means no bits set, so it cannot be tested with the mask pattern below: flags &amp;
        /// 0 is always 0, which always equals Regular.
        /// </summary>
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8
    }

    public static class FontStyleFlagsExtensions
    {
        public static bool IsBold(this FontStyleFlags flags)
        {
            // Masking drops the other bits: Bold | Italic (3) & Bold (1) gives 1, so this returns
            // true.
            return (flags & FontStyleFlags.Bold) == FontStyleFlags.Bold;
        }

        public static bool IsItalic(this FontStyleFlags flags)
        {
            return (flags & FontStyleFlags.Italic) == FontStyleFlags.Italic;
        }

        public static bool IsUnderline(this FontStyleFlags flags)
        {
            return (flags & FontStyleFlags.Underline) == FontStyleFlags.Underline;
        }

        public static bool IsStrikeout(this FontStyleFlags flags)
        {
            return (flags & FontStyleFlags.Strikeout) == FontStyleFlags.Strikeout;
        }

        /// <summary>
        /// Sets each GDI+ bit separately rather than casting, so the result does not depend on
        /// System.Drawing's numeric values. Bold | Underline (5) yields Bold | Underline, and any
        /// bit outside the four named ones, such as 16, is dropped.
        /// </summary>
        public static System.Drawing.FontStyle ToGdipFontStyle(this FontStyleFlags flags)
        {
            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;

            if ((flags & FontStyleFlags.Bold) == FontStyleFlags.Bold)
            {
                fontStyle |= System.Drawing.FontStyle.Bold;
            }

            if ((flags & FontStyleFlags.Italic) == FontStyleFlags.Italic)
            {
                fontStyle |= System.Drawing.FontStyle.Italic;
            }

            if ((flags & FontStyleFlags.Underline) == FontStyleFlags.Underline)
            {
                fontStyle |= System.Drawing.FontStyle.Underline;
            }

            if ((flags & FontStyleFlags.Strikeout) == FontStyleFlags.Strikeout)
            {
                fontStyle |= System.Drawing.FontStyle.Strikeout;
            }

            return fontStyle;
        }
    }
}
