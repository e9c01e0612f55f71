/*
 * A disposable plugin loader that also reports whether given assembly metadata needs shimming
 * before loading.
 */
using PaintDotNet.Runtime.Loader;
using System;

namespace PaintDotNet.AppModel;

internal interface IPluginCompatibilityShim
    : IPluginLoader,
      IDisposable
{
    bool CheckIfNeedsShimming(AssemblyMetadata metadata);
}
