using PaintDotNet.Imaging;
using PaintDotNet.Settings.App;

namespace PaintDotNet.AppModel;

/// <summary>
/// The services the program gives its plugins (effects, file types): what it says about itself
/// (IAppInfoService), the list of plugin load failures (IPluginErrorService), the imaging factory
/// (IImagingFactory, made on first request), and a settings service that reads only the settings
/// plugins may see (GetAppSettingPaths; a subclass adds those of its kind of plugin). A subclass
/// adds its own services (OnGetService). A service it does not give is null.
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

    /// <summary>
    /// The services of the subclass's kind of plugin; null for a type it does not serve.
    /// </summary>
    protected virtual object? OnGetService(Type serviceType)
    {
        return null;
    }

    /// <summary>
    /// The palettes and the error dialog (ServiceProviderForPlugins.UserInterface.cs).
    /// </summary>
    partial void GetUserInterfaceService(Type serviceType, ref object? service);

    /// <summary>
    /// The effects service (ServiceProviderForPlugins.Effects.cs).
    /// </summary>
    partial void GetEffectsService(Type serviceType, ref object? service);

    /// <summary>
    /// The file types service (ServiceProviderForPlugins.FileTypes.cs).
    /// </summary>
    partial void GetFileTypesService(Type serviceType, ref object? service);

    public object? GetService(Type serviceType)
    {
        ArgumentNullException.ThrowIfNull(serviceType);

        object? service = OnGetService(serviceType);
        if (service is not null)
        {
            return service;
        }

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

        if (serviceType == typeof(IPluginErrorService))
        {
            return PluginErrorService.Instance;
        }

        if (serviceType == typeof(IImagingFactory))
        {
            // The shared factory is made on this first request (it needs the imaging component of
            // Windows), so a plugin that never asks for it does not need it.
            return ImagingFactory.Instance;
        }

        GetUserInterfaceService(serviceType, ref service);
        if (service is null)
        {
            GetEffectsService(serviceType, ref service);
        }

        if (service is null)
        {
            GetFileTypesService(serviceType, ref service);
        }

        return service;
    }
}
