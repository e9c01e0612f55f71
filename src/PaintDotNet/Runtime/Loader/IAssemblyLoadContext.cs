using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// A load context whose assemblies run: a plugin's assembly and its dependencies, resolved by the
/// context's resolvers and loaders.
/// </summary>
internal interface IAssemblyLoadContext
    : ILoadContext
{
    /// <summary>
    /// The assembly that this context gives for a reference by name (from its resolvers, or from the
    /// platform), or null when none resolves it.
    /// </summary>
    Assembly? ResolveAssembly(AssemblyName assemblyName);
}
