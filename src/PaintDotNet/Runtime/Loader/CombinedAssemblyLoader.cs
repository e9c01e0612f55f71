/*
 * Chains several assembly loaders into one, asking them in the order given and handing each
 * request to the first loader that accepts the assembly name. The sequence is copied into an
 * immutable array at construction, so later changes to the source have no effect. CanLoad and Load
 * use the same first-match rule.
 */
using System.Collections.Immutable;
using System.IO;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal sealed class CombinedAssemblyLoader(
    IEnumerable<IAssemblyLoader> loaders)
    : IAssemblyLoader
{
    private readonly ImmutableArray<IAssemblyLoader> loaders = loaders.ToImmutableArray();

    public CombinedAssemblyLoader(params IAssemblyLoader[] loaders)
        : this((IEnumerable<IAssemblyLoader>)loaders)
    {
    }

    public bool CanLoad(AssemblyName assemblyName)
    {
        foreach (IAssemblyLoader loader in loaders)
        {
            if (loader.CanLoad(assemblyName))
            {
                return true;
            }
        }

        return false;
    }

    public Assembly Load(ILoadContext loadContext, AssemblyName assemblyName, string assemblyPath)
    {
        foreach (IAssemblyLoader loader in loaders)
        {
            // A loader's CanLoad may throw rather than return false, which ends the search here
            // with that exception.
            if (loader.CanLoad(assemblyName))
            {
                return loader.Load(loadContext, assemblyName, assemblyPath);
            }
        }

        // Reached when no loader accepts the name, including when the list is empty.
        throw new FileLoadException($"No loader could be found for assembly, name='{assemblyName}', path={assemblyPath}");
    }
}
