/*
 * Adds lookup helpers to IFontMap: one turns a missing name into NoFontException, and a pair try a
 * list of names in order and return the first one the map knows.
 */
using System.Collections.Generic;

namespace PaintDotNet.DirectWrite;

internal static class FontMapExtensions
{
    public static FontProperties GetFontProperties(
        this IFontMap fontMap,
        string name)
    {
        var fontProperties = fontMap.TryGetFontProperties(name);

        if (fontProperties is null)
        {
            throw new NoFontException(name);
        }

        return fontProperties;
    }

    public static FontProperties? TryGetFontProperties(
        this IFontMap fontMap,
        IEnumerable<string> namesToTry)
    {
        // The first match wins; for example, with ["Segoe UI", "Arial"], Arial is only checked if
        // Segoe UI is not in the map.
        foreach (var name in namesToTry)
        {
            var fp = fontMap.TryGetFontProperties(name);

            if (fp is not null)
            {
                return fp;
            }
        }

        return null;
    }

    public static FontProperties GetFontProperties(
        this IFontMap fontMap,
        IEnumerable<string> namesToTry)
    {
        var fp = TryGetFontProperties(fontMap, namesToTry);

        if (fp is null)
        {
            // The message lists every name tried, joined with ", ".
            throw new NoFontException(namesToTry.Join(", "));
        }

        return fp;
    }
}
