using System;
using System.Linq;

namespace PaintDotNet.Data
{
    /// <summary>
    /// Checks text and keywords against the PNG tEXt rules quoted below.
    /// </summary>
    internal static class PngMetadataHelpers
    {
        // ==========================
        // http://www.libpng.org/pub/png/spec/1.2/PNG-Chunks.html
        // ==========================
        // 11.3.3.2 tEXt Textual data
        // The tEXt chunk may contain a single Latin-1 text string, optionally accompanied by a Latin-1 keyword string. Neither the keyword nor the text string can be empty. The keyword indicates the type of information represented by the text string and must contain between one and seventy-nine characters. In addition to a regular space, the keyword is restricted from containing consecutive or leading/trailing spaces. Null characters are not permitted in the keyword or the text string. The text string can be any length, from zero bytes up to the maximum permissible chunk size less the length of the keyword and separator.

        // ==========================
        // http://www.libpng.org/pub/png/spec/1.2/PNG-Structure.html
        // ==========================
        // A Latin-1 string may contain any Latin-1 character (decimal values 32 to 126 and 161 to 255). No null characters (decimal value 0) or linebreaks (decimal value 10) are allowed (see below).

        // In a Latin-1 string, tab characters (decimal value 9) may be used only where indicated in this specification (we have no such cases).

        internal static bool IsLatin1Text(ReadOnlySpan<char> text)
        {
            // Empty text counts as valid Latin-1; empty keywords are rejected separately.
            if (text.Length == 0)
            {
                return true;
            }

            foreach (var c in text)
            {
                int icc = c;

                // null is not allowed
                if (icc == 0)
                {
                    return false;
                }

                // A linefeed (10) is let through here even though the quoted rule excludes it.
                if (icc != 10)
                {
                    // between regular english alphabet and symbols
                    // and ISO-Latin-1, while disallowing everything below 32
                    if (((icc < 32) ||
                          (icc > 126 && icc < 161)) ||
                         (icc > 255))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Implements the rules above except for the 79-character limit, which is not checked.
        /// </summary>
        internal static bool CanUseKeywordForChunk_tEXt(ReadOnlySpan<char> keyword)
        {
            if (keyword.Length == 0)
            {
                return false;
            }

            if (!IsLatin1Text(keyword))
            {
                return false;
            }

            // spaces at the beginning or end are disallowed
            if (keyword[0] == ' ' || keyword[keyword.Length - 1] == ' ')
            {
                return false;
            }

            // neither may there be multiple consecutive spaces
            for (int i = 1; i < keyword.Length; ++i)
            {
                if (keyword[i] == ' ' && keyword[i - 1] == ' ')
                {
                    return false;
                }
            }

            return true;
        }
    }
}
