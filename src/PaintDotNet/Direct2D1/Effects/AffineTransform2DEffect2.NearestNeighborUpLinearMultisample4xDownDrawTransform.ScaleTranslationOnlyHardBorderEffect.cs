/*
 * Exposes a stdcall entry point that native code can call through a function pointer to create a
 * Direct2D pixel-shader effect for ScaleTranslationOnlyHardBorderShader.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct ScaleTranslationOnlyHardBorderShader
                : ID2D1PixelShader
            {
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // effectImpl is where the created effect is written, and the returned int is
                    // whatever CreateEffectUnsafe reports.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlyHardBorderShader>(effectImpl);
                }
            }
        }
    }
}
