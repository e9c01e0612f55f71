using System.IO;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal static class LoadContextExtensions
{
    /// <summary>
    /// Loads the raw assembly's image (patched, for a patched one) into the load context. The
    /// assembly comes from bytes, so it has no Location; the file it was read from is recorded for
    /// the plugins' Assembly.Location detour (AssemblyDetours).
    /// </summary>
    public static Assembly LoadFromRawAssembly(this ILoadContext loadContext, RawAssembly rawAssembly)
    {
        ArgumentNullException.ThrowIfNull(loadContext);
        ArgumentNullException.ThrowIfNull(rawAssembly);

        using MemoryStream stream = new(rawAssembly.GetBytes(), writable: false);
        Assembly assembly = loadContext.LoadFromStream(stream);
        AssemblyDetours.SetLocation(assembly, rawAssembly.AssemblyPath);
        return assembly;
    }
}
