/*
 * Gives the MadInputInputValueShader pixel shader a native, stdcall-callable factory, so that
 * Direct2D can create its effect through ComputeSharp.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslTernaryFunctionTransform
{
    internal readonly partial struct MadInputInputValueShader
        : IValue3Shader<MadInputInputValueShader>
    {
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffectNative(void** effectImpl)
        {
            // The int status from ComputeSharp goes back to the native caller unchanged, and the
            // new effect is written through effectImpl.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadInputInputValueShader>(effectImpl);
        }
    }
}
