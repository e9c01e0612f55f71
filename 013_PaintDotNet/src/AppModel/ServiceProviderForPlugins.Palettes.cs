namespace PaintDotNet.AppModel;

internal abstract partial class ServiceProviderForPlugins
{
    /// <summary>
    /// The user's palettes: the older plugins' IPalettesService, and the factory of the
    /// IUserPalettesService that an effect's own provider makes in the document's colour context.
    /// </summary>
    partial void GetPalettesService(Type serviceType, ref object? service)
    {
        if (serviceType == typeof(IPalettesService))
        {
            service = this.palettesServiceForPlugins ??= new PalettesServiceForPlugins();
        }
        else if (serviceType == typeof(IUserPalettesServiceFactory))
        {
            service = this.userPalettesServiceFactory ??= new UserPalettesServiceFactory();
        }
    }

    private PalettesServiceForPlugins? palettesServiceForPlugins;
    private UserPalettesServiceFactory? userPalettesServiceFactory;
}
