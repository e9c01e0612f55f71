/*
 * Holds one shared, read-only en-US culture, created once when the class is first used.
 */
using System.Globalization;

namespace PaintDotNet.Markup
{
    internal static class TypeConverterHelper
    {
        public static CultureInfo InvariantEnglishUS
        {
            get
            {
                return invariantEnglishUS;
            }
        }

        /// <summary>
        /// Passing false ignores the user's regional overrides, and ReadOnly stops callers from
        /// changing this shared instance.
        /// </summary>
        private static readonly CultureInfo invariantEnglishUS
            = CultureInfo.ReadOnly(new CultureInfo("en-US", false));
    }
}
