/*
 * Memoizes string lookups from a wrapped loader: each GetString call takes one lock, returns the
 * stored result for the same name and culture name if there is one, and otherwise asks the inner
 * loader and stores only non-null answers.
 */
using System.Globalization;

namespace PaintDotNet.Resources
{
    internal sealed class CachedStringLoader(StringLoader stringLoader)
        : StringLoader
    {
        private readonly System.Threading.Lock sync = new();
        private StringLoader? stringLoader = stringLoader;
        private readonly Dictionary<(StringOrdinalIgnoreCase, StringOrdinalIgnoreCase), string?> getStringCache = [];

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.stringLoader, disposing);
            base.Dispose(disposing);
        }

        public override string? GetString(string name, CultureInfo? culture)
        {
            (StringOrdinalIgnoreCase name, StringOrdinalIgnoreCase culture) key = ((StringOrdinalIgnoreCase)name, (StringOrdinalIgnoreCase)culture?.Name);

            using (this.sync.EnterScope())
            {
                // Lookups that returned null are never stored, so a missing or failed string is
                // asked of the inner loader again on every call.
                if (this.getStringCache.TryGetValue(key, out string? cachedValue))
                {
                    return cachedValue;
                }

                string? value = this.stringLoader?.GetString(name, culture);

                if (value is not null)
                {
                    this.getStringCache.Add(key, value);
                }

                return value;
            }
        }
    }
}
