/*
 * Copies every locale and string pair from an ILocalizedStrings into a new dictionary keyed by
 * CultureInfo, with the capacity set to the reported count.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PaintDotNet.DirectWrite
{
    [SuppressMessage("Design", "CA1050:Declare types in namespaces", Justification = "Intentional")]
    internal static class LocalizedStringsExtensions
    {
        /// <summary>
        /// Entries are read by index from 0 to Count minus 1, pairing GetLocale(i) with
        /// GetString(i). A count of zero yields an empty dictionary.
        /// </summary>
        public static IDictionary<CultureInfo, string> ToDictionary(this ILocalizedStrings strings)
        {
            int count = strings.Count;
            Dictionary<CultureInfo, string> dictionary = new(count);

            for (int i = 0; i < count; ++i)
            {
                CultureInfo locale = strings.GetLocale(i);
                string s = strings.GetString(i);
                // If two indices report the same locale, Add throws ArgumentException, so no later
                // entry overwrites an earlier one.
                dictionary.Add(locale, s);
            }

            return dictionary;
        }
    }
}
