using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// An assembly loader that loads the raw assembly GetRawAssembly gives for the assembly's path
/// (from its bytes, not from the file); none, or no path, loads nothing.
/// </summary>
internal abstract class RawAssemblyLoaderBase
    : AssemblyLoaderBase
{
    protected RawAssemblyLoaderBase()
    {
    }

    protected abstract RawAssembly? GetRawAssembly(AssemblyName assemblyName, string assemblyPath);

    protected override Assembly? OnLoad(ILoadContext loadContext, AssemblyName assemblyName, string? assemblyPath)
    {
        if (assemblyPath is null)
        {
            return null;
        }

        RawAssembly? rawAssembly = GetRawAssembly(assemblyName, assemblyPath);
        return rawAssembly is null ? null : loadContext.LoadFromRawAssembly(rawAssembly);
    }
}
