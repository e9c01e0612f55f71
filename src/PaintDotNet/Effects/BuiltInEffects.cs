namespace PaintDotNet.Effects;

/// <summary>
/// The effect types the program itself defines: the GPU effects' catalog
/// (Gpu.AssemblyServices.GetEffectTypes) and the CPU effects' catalog
/// (AssemblyServices.GetEffectTypes).
/// </summary>
internal static class BuiltInEffects
{
    public static IReadOnlyList<Type> GetEffectTypes()
    {
        return [.. PaintDotNet.Effects.Gpu.AssemblyServices.GetEffectTypes(), .. PaintDotNet.Effects.AssemblyServices.GetEffectTypes()];
    }
}
