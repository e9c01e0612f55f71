namespace PaintDotNet.Effects;

internal static partial class BuiltInEffects
{
    static partial void AddGpuEffectTypes(List<Type> types)
    {
        types.AddRange(PaintDotNet.Effects.Gpu.AssemblyServices.GetEffectTypes());
    }
}
