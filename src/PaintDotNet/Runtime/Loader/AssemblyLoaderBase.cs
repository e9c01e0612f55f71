/*
 * Base for assembly loaders: Load is a public pass-through to the subclass's OnLoad, and CanLoad
 * lets a caller check an assembly name first.
 */
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal abstract class AssemblyLoaderBase
    : IAssemblyLoader
{
    public abstract bool CanLoad(AssemblyName assemblyName);

    protected abstract Assembly? OnLoad(ILoadContext loadContext, AssemblyName assemblyName, string? assemblyPath);

    protected AssemblyLoaderBase()
    {
    }

    public Assembly? Load(ILoadContext loadContext, AssemblyName assemblyName, string? assemblyPath)
    {
        return OnLoad(loadContext, assemblyName, assemblyPath);
    }
}
