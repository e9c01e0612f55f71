using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// Defines a single-use, stateful object that knows how to load an assembly.
/// </summary>
internal interface IAssemblyLoader
{
    /// <summary>
    /// Load may return null; call CanLoad before Load.
    /// </summary>
    bool CanLoad(AssemblyName assemblyName);
    Assembly? Load(ILoadContext loadContext, AssemblyName assemblyName, string assemblyPath);
}
