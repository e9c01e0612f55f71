using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes;

public static class ReadOnlyFileTypePropertyBagParsableExtensions
{
    /// <summary>
    /// Reads a value that FileTypePropertyBagExtensions stored as its ToString() text, parsing it
    /// with the same (current) culture. False when the key is missing or the text does not parse.
    /// </summary>
    public static bool TryGetValue<T>(
        this IReadOnlyFileTypePropertyBag propertyBag,
        string key,
        [MaybeNullWhen(false)] out T value)
        where T : IParsable<T>
    {
        if (!propertyBag.TryGetValue(key, out string? valueString))
        {
            value = default;
            return false;
        }

        return T.TryParse(valueString, null, out value);
    }
}
