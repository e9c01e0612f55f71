namespace PaintDotNet.Effects;

internal static partial class BuiltInEffects
{
    static partial void AddBitmapEffectTypes(List<Type> types)
    {
        types.AddRange(PaintDotNet.Effects.AssemblyServices.GetEffectTypes());
    }
}
