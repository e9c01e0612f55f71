/*
 * Chooses the loader for a plugin assembly by asking each compatibility shim, in order, whether
 * the assembly needs it; the first shim that answers yes is returned, otherwise the default
 * loader. The map disposes the default loader and the shims along with itself.
 */
using System;

namespace PaintDotNet.AppModel;

internal abstract class PluginLoaderMap
    : Disposable
    , IPluginLoaderMap
{
    private readonly PluginType pluginType;
    private IPluginLoader? defaultLoader;
    private IPluginCompatibilityShim[] compatibilityShims;

    protected PluginLoaderMap(
        PluginType pluginType,
        IPluginLoader defaultLoader,
        ReadOnlySpan<IPluginCompatibilityShim> compatibilityShims)
    {
        this.pluginType = pluginType;
        this.defaultLoader = defaultLoader;
        // A span cannot be kept in a field, so the shims are copied into an array this map holds.
        this.compatibilityShims = compatibilityShims.ToArray();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref defaultLoader, disposing);
        DisposableUtil.FreeArray(ref compatibilityShims, disposing);

        base.Dispose(disposing);
    }

    public IPluginLoader GetLoader(PaintDotNet.Runtime.Loader.AssemblyMetadata assemblyMetadata)
    {
        VerifyNotDisposed();

        foreach (IPluginCompatibilityShim shim in compatibilityShims)
        {
            try
            {
                if (shim.CheckIfNeedsShimming(assemblyMetadata))
                {
                    return shim;
                }
            }
            catch (Exception ex)
            {
                // A shim whose check throws is reported and skipped, and the next shim is tried.
                PluginErrorService.Instance.ReportPluginLoadError(pluginType, assemblyMetadata.AssemblyPath, ex);
            }
        }

        return defaultLoader!;
    }
}
