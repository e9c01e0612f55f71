/*
 * Picks the IPluginLoader to use for an assembly, based on its metadata; disposable.
 */
using PaintDotNet.Runtime.Loader;
using System;

namespace PaintDotNet.AppModel;

internal interface IPluginLoaderMap
    : IDisposable
{
    IPluginLoader GetLoader(AssemblyMetadata assemblyMetadata);
}
