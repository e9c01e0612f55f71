using System.IO;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal static class LoadContextExtensions
{
    /// <summary>
    /// Loads the raw assembly's image (patched, for a patched one) into the load context.
    /// </summary>
    public static Assembly LoadFromRawAssembly(this ILoadContext loadContext, RawAssembly rawAssembly)
    {
        ArgumentNullException.ThrowIfNull(loadContext);
        ArgumentNullException.ThrowIfNull(rawAssembly);

        using MemoryStream stream = new(rawAssembly.GetBytes(), writable: false);
        return loadContext.LoadFromStream(stream);
    }
}
