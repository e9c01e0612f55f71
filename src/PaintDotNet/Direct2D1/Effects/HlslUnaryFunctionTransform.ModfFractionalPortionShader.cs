/*
 * Runs a one-input Direct2D pixel shader that point-samples its input and outputs the fractional
 * part of each of the four channels via HLSL modf. A stdcall entry point lets native code create
 * the effect through a pointer.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class HlslUnaryFunctionTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DShaderProfile(D2D1ShaderProfile.PixelShader50)]
        internal readonly partial struct ModfFractionalPortionShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Modf splits each channel, and only the fractional part is kept, with its sign: 2.75
            /// yields 0.75 and -2.75 yields -0.75, while the integer part is discarded.
            /// </summary>
            [ExcludeFromCodeCoverage]
            public float4 Execute() => Hlsl.Modf(D2D.GetInput(0), out float4 unused);

            /// <summary>
            /// UnmanagedCallersOnly means this can only be called through a native function
            /// pointer, not directly from managed code.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectFromPointer(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ModfFractionalPortionShader>(effectImpl);
            }
        }
    }
}
