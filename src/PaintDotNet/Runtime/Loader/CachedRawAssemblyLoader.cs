/*
 * Keeps one RawAssembly per assembly path. GetRawAssembly looks the path up under a lock and calls
 * the subclass's CreateRawAssembly only on the first request, so later loads of the same file
 * reuse that instance.
 */
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

// Caches one raw assembly per assembly path.
internal abstract class CachedRawAssemblyLoader
    : RawAssemblyLoaderBase
{
    protected abstract RawAssembly CreateRawAssembly(string assemblyPath);

    /// <summary>
    /// Keys ignore case, so "Foo.dll" and "FOO.DLL" share one entry.
    /// </summary>
    private readonly Dictionary<string, RawAssembly> filePathToLoaderMap = new(StringComparer.OrdinalIgnoreCase);
    private readonly Win32CriticalSection filePathToLoaderLock = new();

    protected CachedRawAssemblyLoader()
    {
    }

    protected override RawAssembly? GetRawAssembly(AssemblyName assemblyName, string assemblyPath)
    {
        using var filePathToLoaderAccess = this.filePathToLoaderLock.UseLock();

        if (this.filePathToLoaderMap.TryGetValue(assemblyPath, out RawAssembly? loader))
        {
            return loader;
        }

        // Creation happens while the lock is held, so two concurrent first requests for a path
        // cannot both create an instance.
        loader = this.CreateRawAssembly(assemblyPath);
        this.filePathToLoaderMap.Add(assemblyPath, loader);

        return loader;
    }
}
