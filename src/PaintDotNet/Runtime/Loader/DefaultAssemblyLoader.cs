/*
 * Loads any assembly by path through the supplied load context, except names on a small deny list.
 * It is stateless and exposed as a single shared instance behind a private constructor.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal sealed class DefaultAssemblyLoader
    : IAssemblyLoader
{
    public static IAssemblyLoader Instance { get; } = new DefaultAssemblyLoader();

    /// <summary>
    /// Matched against the simple name with case ignored, so
    /// "system.runtime.serialization.formatters" is caught as well.
    /// </summary>
    private static readonly IReadOnlySet<string> bannedAssemblyNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "System.Runtime.Serialization.Formatters",
    };

    private DefaultAssemblyLoader()
    {
    }

    public bool CanLoad(AssemblyName assemblyName)
    {
        string? name = assemblyName.Name;
        // A listed name throws instead of returning false, so a combined loader stops rather than
        // trying the next loader. A null name passes.
        if (name is not null && bannedAssemblyNames.Contains(name))
        {
            throw new FileLoadException($"This assembly reference is banned: '{name}'");
        }

        return true;
    }

    public Assembly Load(ILoadContext loadContext, AssemblyName assemblyName, string assemblyPath)
    {
        // The assembly name is not consulted here; only the path decides what loads.
        return loadContext.LoadFromAssemblyPath(assemblyPath);
    }
}
