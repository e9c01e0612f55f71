/*
 * Supplies the native entry point that Direct2D uses to create the effect for the integer-modulus
 * shader that combines a constant value with an input image.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
    {
        /////////////////////////////////
        // ModulusAsIntValueInputShader

        internal readonly partial struct ModulusAsIntValueInputShader
            : IValue1Shader<ModulusAsIntValueInputShader>
        {
            /// <summary>
            /// Stdcall and UnmanagedCallersOnly let native code call this as a plain function
            /// pointer; it passes the out-pointer to the generic effect factory and returns its
            /// HRESULT.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl) =>
                D2D1PixelShaderEffect.CreateEffectUnsafe<ModulusAsIntValueInputShader>(effectImpl);
        }
    }
}
