/*
 * Returns a font's face name in a requested locale, or in the current culture by default.
 */
using System;
using System.Globalization;

namespace PaintDotNet.DirectWrite
{
    internal static class FontExtensions
    {
        public static string GetFaceName(this IFont font)
        {
            return GetFaceName(font, CultureInfo.CurrentCulture);
        }

        public static string GetFaceName(this IFont font, CultureInfo locale)
        {
            if (locale == null)
            {
                throw new ArgumentNullException(nameof(locale));
            }

            // The localized name list is disposed once the name has been read.
            using (ILocalizedStrings names = font.FaceNames)
            {
                int index = names.IndexOfLocale(locale);

                // When no entry exists for the locale, the first stored name is returned instead.
                if (index == -1)
                {
                    return names.GetString(0);
                }

                return names.GetString(index);
            }
        }
    }
}
