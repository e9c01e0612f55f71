/*
 * Treats an effect type as built-in only when it is declared in the main or GPU effects assembly.
 */
using System;

namespace PaintDotNet.Effects
{
    internal static class EffectUtil
    {
        public static bool IsBuiltInEffect(Type effectType)
        {
            return effectType.Assembly == typeof(PaintDotNet.Effects.AssemblyServices).Assembly
                || effectType.Assembly == typeof(PaintDotNet.Effects.Gpu.AssemblyServices).Assembly;
        }
    }
}
