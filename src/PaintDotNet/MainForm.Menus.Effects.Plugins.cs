using PaintDotNet.Effects;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// The effects of the plugins in the Effects folders join the built-in ones on the Adjustments
    /// and Effects menus; a plugin that fails to load has been reported and is not there.
    /// </summary>
    partial void AddPluginEffectTypes(List<Type> effectTypes)
    {
        effectTypes.AddRange(EffectsCollection.Instance.EffectInfos.Select(info => info.Type));
    }
}
