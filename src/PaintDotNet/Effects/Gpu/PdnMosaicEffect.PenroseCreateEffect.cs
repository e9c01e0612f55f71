/*
 * Gives Direct2D an unmanaged stdcall entry point for creating the effect that runs
 * MosaicPenroseShader, handing the work to ComputeSharp's D2D1PixelShaderEffect.
 */
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Effects;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
    {
        internal readonly partial struct MosaicPenroseShader : IPixelShader<MosaicPenroseShader>
        {
            /// <summary>
            /// The new effect is written through effectImpl, and the int status from
            /// CreateEffectUnsafe is passed straight back.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicPenroseShader>(effectImpl);
            }
        }
    }
}
