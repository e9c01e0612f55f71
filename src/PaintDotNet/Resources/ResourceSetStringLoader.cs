/*
 * Serves strings from one ResourceSet read from a stream, and ignores the requested culture; after
 * disposal, lookups return null.
 */
using System.Globalization;
using System.IO;
using System.Resources;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Resources;

internal sealed class ResourceSetStringLoader : StringLoader
{
    private ResourceSet? resourceSet;

    public ResourceSetStringLoader(Stream stream)
    {
        using (Systrace.BeginEvent("new ResourceSet()"))
        {
            resourceSet = new ResourceSet(stream);
        }
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref resourceSet, disposing);

        base.Dispose(disposing);
    }

    public override string? GetString(string name, CultureInfo culture)
    {
        // Passing true makes the name match case-insensitive.
        return resourceSet?.GetString(name, true);
    }
}
