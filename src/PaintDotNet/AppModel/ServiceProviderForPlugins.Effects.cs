using PaintDotNet.Effects;

namespace PaintDotNet.AppModel;

internal abstract partial class ServiceProviderForPlugins
{
    /// <summary>
    /// The program's effects service (made by the main window when it fills its effect menus); null
    /// until then.
    /// </summary>
    internal static IEffectsService2? EffectsService { get; set; }

    /// <summary>
    /// The effects the program offers, each kind of plugin sees them through its own proxies: the
    /// older IEffectsService (EffectsServiceForPlugins, only effects of the Effect class) and
    /// IEffectsService2 (EffectsService2ForPlugins). Both wrap the program's service itself.
    /// </summary>
    partial void GetEffectsService(Type serviceType, ref object? service)
    {
        IEffectsService2? effectsService = EffectsService;
        if (effectsService is null)
        {
            return;
        }

        if (serviceType == typeof(IEffectsService))
        {
            service = this.effectsServiceForPlugins ??= new EffectsServiceForPlugins(effectsService);
        }
        else if (serviceType == typeof(IEffectsService2))
        {
            service = this.effectsService2ForPlugins ??= new EffectsService2ForPlugins(effectsService);
        }
    }

    private EffectsServiceForPlugins? effectsServiceForPlugins;
    private EffectsService2ForPlugins? effectsService2ForPlugins;
}
