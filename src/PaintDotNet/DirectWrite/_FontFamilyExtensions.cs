/*
 * Reads a font family's name in a given locale, defaulting to the current UI culture's name. If
 * IndexOfLocaleName reports -1, the first stored localized name is returned instead, so a name is
 * always read from an existing index.
 */
using PaintDotNet.Diagnostics;
using System.Globalization;

namespace PaintDotNet.DirectWrite
{
    public static class FontFamilyExtensions
    {
        public static string GetFamilyName(this IFontFamily fontFamily) => GetFamilyName(fontFamily, CultureInfo.CurrentUICulture.Name);

        public static string GetFamilyName(this IFontFamily fontFamily, string localeName)
        {
            Validate.IsNotNull(fontFamily);

            var names = fontFamily.FamilyNames;
            var nameIndex = names.IndexOfLocaleName(localeName);

            if (nameIndex == -1)
            {
                nameIndex = 0;
            }

            return names.GetString(nameIndex);
        }
    }
}
