using System.Reflection;
using System.Runtime.Loader;

namespace PaintDotNet.Runtime.Loader;

internal static class LoadContext
{
    /// <summary>
    /// The load context <paramref name="assembly"/> was loaded into, when that is one of ours;
    /// null for the default context and contexts made elsewhere.
    /// </summary>
    public static ILoadContext? GetLoadContext(Assembly assembly)
    {
        ArgumentNullException.ThrowIfNull(assembly);
        return AssemblyLoadContext.GetLoadContext(assembly) as ILoadContext;
    }
}
