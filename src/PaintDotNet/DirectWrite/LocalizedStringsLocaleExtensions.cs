using System.Globalization;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// The older ILocalizedStrings handed out each entry's locale as a CultureInfo; the interface now
    /// gives the locale name only, so the culture is looked up from that name.
    /// </summary>
    internal static class LocalizedStringsLocaleExtensions
    {
        public static CultureInfo GetLocale(this ILocalizedStrings strings, int index)
        {
            return CultureInfo.GetCultureInfo(strings.GetLocaleName(index));
        }
    }
}
