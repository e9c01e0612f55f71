/*
 * Resolves managed and unmanaged dependencies by asking an ordered list of resolvers in turn and
 * returning the first non-null path. A null result means the resolver declined, so the question
 * passes to the next. Null is returned when every resolver declines or the list is empty. The list
 * is copied into an immutable array at construction.
 */
using System.Collections.Immutable;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal sealed class CombinedDependencyResolver(
    IEnumerable<IDependencyResolver> dependencyResolvers)
    : IDependencyResolver
{
    private readonly ImmutableArray<IDependencyResolver> dependencyResolvers = dependencyResolvers.ToImmutableArray();

    public string? ResolveAssemblyToPath(AssemblyName assemblyName)
    {
        foreach (IDependencyResolver dependencyResolver in dependencyResolvers)
        {
            string? result = dependencyResolver.ResolveAssemblyToPath(assemblyName);
            if (result is not null)
            {
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Same first-non-null rule as ResolveAssemblyToPath, applied to native library names.
    /// </summary>
    public string? ResolveUnmanagedDllToPath(string unmanagedDllName)
    {
        foreach (IDependencyResolver dependencyResolver in dependencyResolvers)
        {
            string? result = dependencyResolver.ResolveUnmanagedDllToPath(unmanagedDllName);
            if (result is not null)
            {
                return result;
            }
        }

        return null;
    }
}
