/*
 * Sets up plugin loading for effects. A constructor flag can rule out the shared metadata load
 * context before the base check runs, and isolated and shared load contexts both get the same two
 * assembly loaders added.
 */
using PaintDotNet.AppModel;
using PaintDotNet.AppModel.Compatibility;
using PaintDotNet.Effects.Compatibility;
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.Effects;

internal abstract class EffectPluginLoader
    : PluginLoader
{
    private readonly bool allowSharedMetadataLoadContext;

    public EffectPluginLoader(bool allowSharedMetadataLoadContext)
    {
        this.allowSharedMetadataLoadContext = allowSharedMetadataLoadContext;
    }

    protected override bool CanUseSharedMetadataLoadContext(string pluginAssemblyPath)
    {
        // When the flag is false, false is returned without asking the base class; when it is
        // true, the base rule alone decides.
        if (!allowSharedMetadataLoadContext)
        {
            return false;
        }

        return base.CanUseSharedMetadataLoadContext(pluginAssemblyPath);
    }

    protected override void OnCustomizeIsolatedLoadContext(
        LoadContextBuilder loadContextBuilder,
        string pluginAssemblyPath)
    {
        CustomizeLoadContext(loadContextBuilder);
    }

    protected override void OnCustomizeSharedLoadContext(
        LoadContextBuilder loadContextBuilder,
        string pluginDir)
    {
        CustomizeLoadContext(loadContextBuilder);
    }

    /// <summary>
    /// Both customize overrides call this, so isolated and shared contexts get identical loader
    /// setups.
    /// </summary>
    private void CustomizeLoadContext(LoadContextBuilder loadContextBuilder)
    {
        loadContextBuilder.AssemblyLoaders.Add(OptionBasedLibraryAssemblyLoader.Instance);
        loadContextBuilder.AssemblyLoaders.Add(TortaraEffectsAssemblyLoader.Instance);
    }
}
