namespace PaintDotNet.Effects;

/// <summary>
/// The effect types the program itself defines: the GPU effects' catalog
/// (Gpu.AssemblyServices.GetEffectTypes, BuiltInEffects.Gpu.cs) and the CPU effects' catalog
/// (AssemblyServices.GetEffectTypes, BuiltInEffects.Bitmap.cs); each joins as soon as
/// its catalog and every effect it names are in the build.
/// </summary>
internal static partial class BuiltInEffects
{
    public static IReadOnlyList<Type> GetEffectTypes()
    {
        List<Type> types = new();
        AddGpuEffectTypes(types);
        AddBitmapEffectTypes(types);
        return types;
    }

    static partial void AddGpuEffectTypes(List<Type> types);

    static partial void AddBitmapEffectTypes(List<Type> types);
}
