/*
 * Maps a managed assembly name, or an unmanaged DLL name, to a file path, or returns null.
 */
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal interface IDependencyResolver
{
    string? ResolveAssemblyToPath(AssemblyName assemblyName);

    string? ResolveUnmanagedDllToPath(string unmanagedDllName);
}
