/*
 * Combines a dependency resolver, which maps assembly and native library names to file paths, with
 * an assembly loader, which accepts or rejects names and loads assemblies into a load context.
 * Most members forward straight to one of the two. ResolveAssembly chains them: loader check, path
 * lookup, file existence check, then load. ResolveUnmanagedDll does the same for native libraries,
 * without a loader check.
 */
using System.IO;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal sealed class AssemblyResolver
    : IDependencyResolver
    , IAssemblyLoader
{
    private readonly IDependencyResolver dependencyResolver;
    private readonly IAssemblyLoader assemblyLoader;

    public AssemblyResolver(
        IDependencyResolver dependencyResolver,
        IAssemblyLoader assemblyLoader)
    {
        this.dependencyResolver = dependencyResolver;
        this.assemblyLoader = assemblyLoader;
    }

    public bool CanLoad(AssemblyName assemblyName)
    {
        return this.assemblyLoader.CanLoad(assemblyName);
    }

    public Assembly? Load(
        ILoadContext loadContext,
        AssemblyName assemblyName,
        string assemblyPath)
    {
        return this.assemblyLoader.Load(loadContext, assemblyName, assemblyPath);
    }

    public string? ResolveAssemblyToPath(AssemblyName assemblyName)
    {
        return this.dependencyResolver.ResolveAssemblyToPath(assemblyName);
    }

    public string? ResolveUnmanagedDllToPath(string unmanagedDllName)
    {
        return this.dependencyResolver.ResolveUnmanagedDllToPath(unmanagedDllName);
    }

    public Assembly? ResolveAssembly(
        ILoadContext loadContext,
        AssemblyName assemblyName)
    {
        // Names the loader rejects return null before any path lookup, so the resolver is never
        // asked about them.
        if (!this.assemblyLoader.CanLoad(assemblyName))
        {
            return null;
        }

        var assemblyPath = this.dependencyResolver.ResolveAssemblyToPath(assemblyName);

        if (assemblyPath is null)
        {
            return null;
        }

        // A resolved path to a missing file yields null, so Load is only called with paths that
        // existed when checked.
        if (!File.Exists(assemblyPath))
        {
            return null;
        }

        var assembly = this.assemblyLoader.Load(
            loadContext,
            assemblyName,
            assemblyPath);

        return assembly;
    }

    public nint ResolveUnmanagedDll(ILoadContext loadContext, string unmanagedDllName)
    {
        var path = this.dependencyResolver.ResolveUnmanagedDllToPath(unmanagedDllName);

        if (path is not null && File.Exists(path))
        {
            return loadContext.LoadUnmanagedDllFromPath(path);
        }
        else
        {
            // Zero means no native library was loaded, either because no path resolved or because
            // the file is missing.
            return nint.Zero;
        }
    }
}
