namespace PaintDotNet.AppModel;

internal abstract partial class ServiceProviderForPlugins
{
    /// <summary>
    /// The user's palettes (the older plugins' IPalettesService, and the factory of the
    /// IUserPalettesService that an effect's own provider makes in the document's colour context)
    /// and the error dialog.
    /// </summary>
    partial void GetUserInterfaceService(Type serviceType, ref object? service)
    {
        if (serviceType == typeof(IPalettesService))
        {
            service = this.palettesServiceForPlugins ??= new PalettesServiceForPlugins();
        }
        else if (serviceType == typeof(IUserPalettesServiceFactory))
        {
            service = this.userPalettesServiceFactory ??= new UserPalettesServiceFactory();
        }
        else if (serviceType == typeof(IExceptionDialogService))
        {
            service = this.exceptionDialogService ??= new ExceptionDialogService();
        }
    }

    private PalettesServiceForPlugins? palettesServiceForPlugins;
    private UserPalettesServiceFactory? userPalettesServiceFactory;
    private ExceptionDialogService? exceptionDialogService;
}
