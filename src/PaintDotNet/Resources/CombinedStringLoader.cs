/*
 * Queries a fixed, ordered list of string loaders and returns the first non-null answer, so
 * earlier loaders take priority and later ones act as fallbacks.
 */
using System.Globalization;

namespace PaintDotNet.Resources
{
    internal sealed class CombinedStringLoader
        : StringLoader
    {
        private StringLoader?[]? stringLoaders;

        public CombinedStringLoader(IEnumerable<StringLoader?> stringLoaders)
        {
            this.stringLoaders = stringLoaders.ToArray();
        }

        public CombinedStringLoader(params StringLoader?[] stringLoaders)
            : this((IEnumerable<StringLoader?>)stringLoaders)
        {
        }

        public override string? GetString(string name, CultureInfo? culture)
        {
            if (this.stringLoaders is null)
            {
                return null;
            }

            foreach (StringLoader? stringLoader in this.stringLoaders)
            {
                // Null entries are skipped; with loaders [A, null, B] where A returns null, B's
                // value is returned.
                string? value = stringLoader?.GetString(name, culture);

                if (value is not null)
                {
                    return value;
                }
            }

            return null;
        }
    }
}
