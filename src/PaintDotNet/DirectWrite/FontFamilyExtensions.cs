/*
 * Returns a font family's name in the requested locale, defaulting to the current culture and
 * falling back to the first listed name.
 */
using System;
using System.Globalization;

namespace PaintDotNet.DirectWrite
{
    internal static class FontFamilyExtensions
    {
        public static string GetFamilyName(this IFontFamily fontFamily)
        {
            return GetFamilyName(fontFamily, CultureInfo.CurrentCulture);
        }

        public static string GetFamilyName(this IFontFamily fontFamily, CultureInfo locale)
        {
            if (locale == null)
            {
                throw new ArgumentNullException(nameof(locale));
            }

            // The localized name list is disposed before the method returns, including on the
            // fallback path.
            using (ILocalizedStrings familyNames = fontFamily.FamilyNames)
            {
                int index = familyNames.IndexOfLocale(locale);

                // A result of -1 means no name is stored for this locale.
                if (index == -1)
                {
                    return familyNames.GetString(0);
                }

                return familyNames.GetString(index);
            }
        }
    }
}
