using System;
using System.CodeDom.Compiler;

namespace PaintDotNet.Effects;

internal static class AssemblyServices
{
    [GeneratedCode("GetEffectTypesGenerator", "1.0.0.0")]
    internal static Type[] GetEffectTypes()
    {
        return new Type[]
        {
            typeof(QuantizeDitherEffect),
            typeof(RedEyeRemovalBitmapEffect)
        };
    }
}
