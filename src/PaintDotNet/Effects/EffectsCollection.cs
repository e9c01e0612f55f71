using PaintDotNet.AppModel;

namespace PaintDotNet.Effects;

/// <summary>
/// The effects of the plugins in the Effects folders (beside the program and in the user's
/// documents): each assembly is loaded through the loader that EffectPluginLoaderMap gives it (a
/// compatibility shim or the default loader), and each of its effect types gives one info, made
/// once from an instance of the type. An assembly that fails to load, or an effect that fails to
/// start, is reported through the plugin error service and skipped. The program's own effects are
/// not here: their catalog is BuiltInEffects.
/// </summary>
internal sealed class EffectsCollection
    : PluginCollection<IEffectInfo2>
{
    public EffectsCollection()
        : base(PluginType.Effect, [typeof(IEffect)])
    {
    }

    public static EffectsCollection Instance { get; } = new EffectsCollection();

    public IReadOnlyList<IEffectInfo2> EffectInfos => this.PluginInfos;

    protected override IPluginLoaderMap CreatePluginLoaderMap()
    {
        return new EffectPluginLoaderMap();
    }

    protected override IEnumerable<Type> EnumerateBuiltInPluginTypes()
    {
        return [];
    }

    protected override bool IsBuiltInPluginType(Type pluginType)
    {
        return pluginType.Assembly == typeof(EffectsCollection).Assembly;
    }

    protected override IEnumerable<IEffectInfo2> EnumeratePluginInfosFromPluginType(Type pluginType)
    {
        IEffectInfo2 info;

        try
        {
            info = EffectsService.CreateEffectInfo(pluginType);
        }
        catch (Exception ex)
        {
            PluginErrorService.Instance.ReportPluginLoadError(PluginType.Effect, pluginType.Assembly, pluginType, ex);
            yield break;
        }

        yield return info;
    }
}
