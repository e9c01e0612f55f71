/*
 * Wraps a string loader so that any non-critical exception from its lookup becomes a null result,
 * which makes a failing loader look like one that simply lacks the string.
 */
using System.Globalization;

namespace PaintDotNet.Resources
{
    internal sealed class ResilientStringLoader
        : StringLoader
    {
        private StringLoader? stringLoader;

        public ResilientStringLoader(StringLoader stringLoader)
        {
            this.stringLoader = stringLoader;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.stringLoader, disposing);
            base.Dispose(disposing);
        }

        public override string? GetString(string name, CultureInfo? culture)
        {
            try
            {
                return this.stringLoader?.GetString(name, culture);
            }
            catch (Exception ex)
            {
                if (ExceptionUtil.IsCriticalException(ex))
                {
                    // Critical exceptions are rethrown as they are, keeping the original stack
                    // trace.
                    throw;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
