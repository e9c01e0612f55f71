/*
 * Disposable loader for plugin assemblies. For a plugin assembly path it creates an assembly load
 * context or a metadata load context, and for a plugin directory it returns a shared metadata load
 * context. Load then loads the assembly at a path into a given context.
 */
using PaintDotNet.Runtime.Loader;
using System;
using System.Reflection;

namespace PaintDotNet.AppModel;

internal interface IPluginLoader
    : IDisposable
{
    IAssemblyLoadContext CreateAssemblyLoadContext(string pluginAssemblyPath);

    IMetadataLoadContext CreateMetadataLoadContext(string pluginAssemblyPath);

    IMetadataLoadContext GetSharedMetadataLoadContext(string pluginDir);

    Assembly Load(ILoadContext loadContext, string pluginAssemblyPath);
}
