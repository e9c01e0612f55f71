using System.Collections.Frozen;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// Resolves the assemblies that the runtime trusts (the platform's and the program's own, listed
/// by the host in TRUSTED_PLATFORM_ASSEMBLIES) and loads them from the default context, so that a
/// plugin shares their types with the program instead of loading copies of its own.
/// </summary>
internal sealed class TrustedPlatformAssemblyResolver
    : IDependencyResolver,
      IAssemblyLoader
{
    public static TrustedPlatformAssemblyResolver Instance { get; } = new TrustedPlatformAssemblyResolver();

    private readonly FrozenDictionary<string, string> nameToPath;

    private TrustedPlatformAssemblyResolver()
    {
        Dictionary<string, string> map = new(StringComparer.OrdinalIgnoreCase);
        string? paths = AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES") as string;
        if (paths is not null)
        {
            foreach (string path in paths.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries))
            {
                // The first listing of a name wins, as it does for the runtime.
                map.TryAdd(Path.GetFileNameWithoutExtension(path), path);
            }
        }

        this.nameToPath = map.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);
    }

    public bool CanLoad(AssemblyName assemblyName)
    {
        return assemblyName.Name is string name && this.nameToPath.ContainsKey(name);
    }

    public Assembly? Load(ILoadContext loadContext, AssemblyName assemblyName, string assemblyPath)
    {
        return AssemblyLoadContext.Default.LoadFromAssemblyName(assemblyName);
    }

    public string? ResolveAssemblyToPath(AssemblyName assemblyName)
    {
        return assemblyName.Name is string name && this.nameToPath.TryGetValue(name, out string? path) ? path : null;
    }

    public string? ResolveUnmanagedDllToPath(string unmanagedDllName)
    {
        // Native libraries are not part of that list.
        return null;
    }
}
