/*
 * Reads a font's face name in a given locale; the one-argument overload uses the current UI
 * culture's name. When the locale is not listed, the name at index 0 is returned.
 */
using PaintDotNet.Diagnostics;
using System.Globalization;

namespace PaintDotNet.DirectWrite
{
    public static class FontExtensions
    {
        public static string GetFaceName(this IFont font) => GetFaceName(font, CultureInfo.CurrentUICulture.Name);

        public static string GetFaceName(this IFont font, string localeName)
        {
            Validate.IsNotNull(font);

            var names = font.FaceNames;
            var nameIndex = names.IndexOfLocaleName(localeName);

            if (nameIndex == -1)
            {
                // Locale not found, so the first stored name is used, e.g. asking for "fr-FR" on a
                // font with only "en-us" names returns the English one.
                nameIndex = 0;
            }

            return names.GetString(nameIndex);
        }
    }
}
