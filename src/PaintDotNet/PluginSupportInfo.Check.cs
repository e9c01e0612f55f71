namespace PaintDotNet;

public sealed partial class PluginSupportInfo
{
    /// <summary>
    /// Looks up and caches the support info of a just-created plugin object while it is being
    /// loaded, so the plugin's own code (its provider and attributes) runs inside the loader's
    /// error handling, and later requests from the UI read the cached copy.
    /// </summary>
    internal static void CheckForPluginSupportInfo(object plugin)
    {
        Validate.IsNotNull(plugin, nameof(plugin));
        EnsurePluginSupportInfoCached(plugin);
    }
}
