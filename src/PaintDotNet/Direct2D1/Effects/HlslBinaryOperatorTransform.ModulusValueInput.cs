/*
 * Supplies a native-callable entry point that creates the Direct2D pixel shader effect for
 * ModulusValueInputShader.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
    {
        internal readonly partial struct ModulusValueInputShader
            : IValue1Shader<ModulusValueInputShader>
        {
            /// <summary>
            /// Only native code can invoke this, through a stdcall function pointer; managed code
            /// must take its address instead.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateModulusValueInputEffect(void** effectImpl)
            {
                // ComputeSharp builds the effect, writes it through effectImpl, and its status
                // code is returned unchanged.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ModulusValueInputShader>(effectImpl);
            }
        }
    }
}
