/*
 * Serves strings from a single resource set read from a stream, ignoring culture and matching
 * names case-insensitively.
 */
using PaintDotNet.Diagnostics;
using System.Globalization;
using System.IO;
using System.Resources;

namespace PaintDotNet.Resources
{
    internal sealed class ResourceSetStringLoader
        : StringLoader
    {
        private ResourceSet? resourceSet;

        public ResourceSetStringLoader(Stream stream)
        {
            using var _ = Systrace.BeginEvent("new ResourceSet()");
            this.resourceSet = new ResourceSet(stream);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.resourceSet, disposing);
            base.Dispose(disposing);
        }

        public override string? GetString(string name, CultureInfo? culture)
        {
            // The culture argument is not consulted, so the one set answers for every culture, and
            // a name it lacks yields null.
            return this.resourceSet?.GetString(name, ignoreCase: true);
        }
    }
}
