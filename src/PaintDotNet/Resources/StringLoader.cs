/*
 * Abstract disposable base for sources that look up a string by name and culture.
 */
using System.Globalization;

namespace PaintDotNet.Resources;

internal abstract class StringLoader : Disposable
{
    protected StringLoader()
    {
    }

    public abstract string? GetString(string name, CultureInfo culture);
}
