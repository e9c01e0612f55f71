/*
 * Base for disposable string sources that look up a named string for a culture, possibly returning
 * null.
 */
using System.Globalization;

namespace PaintDotNet.Resources
{
    internal abstract class StringLoader
        : Disposable
    {
        public abstract string? GetString(string name, CultureInfo? culture);
    }
}
