/*
 * Disposable assembly load context identified by ID, Type, and Name. It reports whether it is
 * collectible, whether it can load unmanaged DLLs, and its optional AssemblyResolver. It loads
 * assemblies by name, by path, or from a stream. It also loads a native DLL by path and returns
 * the native handle.
 */
using System;
using System.IO;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

internal interface ILoadContext
    : IDisposable
{
    int ID { get; }

    LoadContextType Type { get; }

    string Name { get; }

    bool IsCollectible { get; }

    bool CanLoadUnmanagedDlls { get; }

    AssemblyResolver? AssemblyResolver { get; }

    Assembly LoadFromAssemblyName(AssemblyName assemblyName);

    Assembly LoadFromAssemblyPath(string assemblyPath);

    Assembly LoadFromStream(Stream stream);

    nint LoadUnmanagedDllFromPath(string unmanagedDllPath);
}
