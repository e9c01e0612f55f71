using PaintDotNet.Settings.App;

namespace PaintDotNet.AppModel;

internal abstract partial class ServiceProviderForPlugins
{
    /// <summary>
    /// Plugins that render on the GPU read which one the user chose.
    /// </summary>
    partial void AddGraphicsSettingPaths(List<string> paths)
    {
        paths.Add(AppSettings.Instance.Graphics.RenderingGpuChoice.Path);
    }
}
