using PaintDotNet.ComponentModel;
using PaintDotNet.Effects;
using System.Collections.Immutable;

namespace PaintDotNet.AppModel;

/// <summary>
/// The effects the program offers (the built-in catalogs, BuiltInEffects, and the plugins'
/// effects), one info for each effect type, made once from an instance of the type (its name,
/// category, submenu, image and options); the menus are filled from it, and plugins see it through
/// EffectsService2ForPlugins. A type named twice is listed once.
/// </summary>
internal sealed class EffectsService
    : IEffectsService2,
      IInternalImpl
{
    private readonly ImmutableArray<IEffectInfo2> effectInfos;

    public EffectsService(IEnumerable<Type> effectTypes)
    {
        this.effectInfos = effectTypes
            .Distinct()
            .Select(CreateEffectInfo)
            .ToImmutableArray();
    }

    public IReadOnlyList<IEffectInfo2> EffectInfos => this.effectInfos;

    internal static IEffectInfo2 CreateEffectInfo(Type effectType)
    {
        using IEffect effect = (IEffect)Activator.CreateInstance(effectType)!;
        return effect.EffectInfo.CreateRef<IEffectInfo2>();
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
