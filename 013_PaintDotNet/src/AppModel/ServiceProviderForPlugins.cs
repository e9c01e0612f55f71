using PaintDotNet.Settings.App;

namespace PaintDotNet.AppModel;

/// <summary>
/// The services the program gives its plugins (effects, file types): what it says about itself
/// (IAppInfoService), and a settings service that reads only the settings plugins may see
/// (GetAppSettingPaths; a subclass adds those of its kind of plugin). A service it does not give
/// is null.
/// </summary>
internal abstract partial class ServiceProviderForPlugins
    : IServiceProvider
{
    private readonly Lazy<ISettingsService> settingsService;

    protected ServiceProviderForPlugins()
    {
        // Made on first use: the paths come from a virtual method, and the settings may not be
        // loaded yet when the provider is made.
        this.settingsService = new Lazy<ISettingsService>(() => new SettingsService(AppSettings.Instance, GetAppSettingPaths()));
    }

    /// <summary>
    /// The paths of the settings that plugins may read (read-only).
    /// </summary>
    protected virtual IEnumerable<string> GetAppSettingPaths()
    {
        List<string> paths = [];
        AddGraphicsSettingPaths(paths);
        return paths;
    }

    /// <summary>
    /// The rendering GPU choice (ServiceProviderForPlugins.Graphics.cs).
    /// </summary>
    partial void AddGraphicsSettingPaths(List<string> paths);

    public object? GetService(Type serviceType)
    {
        ArgumentNullException.ThrowIfNull(serviceType);

        if (serviceType == typeof(ISettingsService))
        {
            return this.settingsService.Value;
        }

        if (serviceType == typeof(IAppInfoService))
        {
            return AppInfoService.Instance;
        }

        if (serviceType == typeof(PaintDotNet.Resources.IEnumLocalizerFactory))
        {
            return PaintDotNet.Resources.EnumLocalizerFactory.Instance;
        }

        return null;
    }
}
