/*
 * Plugin loader for file-type plugins that adds the option-based library assembly loader to every
 * load context it customizes, whether isolated or shared. It can also refuse use of a shared
 * metadata load context.
 */
using PaintDotNet.AppModel;
using PaintDotNet.AppModel.Compatibility;
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.FileTypes;

internal abstract class FileTypePluginLoader(
    bool allowSharedMetadataLoadContext)
    : PluginLoader
{
    private readonly bool allowSharedMetadataLoadContext = allowSharedMetadataLoadContext;

    protected override bool CanUseSharedMetadataLoadContext(string pluginAssemblyPath)
    {
        // When the flag is false, the base rule is never consulted. When it is true, the base
        // class alone decides.
        if (!this.allowSharedMetadataLoadContext)
        {
            return false;
        }

        return base.CanUseSharedMetadataLoadContext(pluginAssemblyPath);
    }

    protected override void OnCustomizeIsolatedLoadContext(
        LoadContextBuilder loadContextBuilder,
        string pluginAssemblyPath)
    {
        this.CustomizeLoadContext(loadContextBuilder);
    }

    protected override void OnCustomizeSharedLoadContext(
        LoadContextBuilder loadContextBuilder,
        string pluginDir)
    {
        this.CustomizeLoadContext(loadContextBuilder);
    }

    private void CustomizeLoadContext(LoadContextBuilder loadContextBuilder)
    {
        // Both customization hooks route here, so isolated and shared contexts get the same extra
        // loader.
        loadContextBuilder.AssemblyLoaders.Add(OptionBasedLibraryAssemblyLoader.Instance);
    }
}
