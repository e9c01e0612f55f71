/*
 * Exposes a native-callable factory through which Direct2D can create an effect instance that runs
 * MatrixHardBorderShader via ComputeSharp.
 */
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class LinearMultisample4xDrawTransform : BaseDrawTransform
    {
        internal readonly partial struct MatrixHardBorderShader : ID2D1PixelShader
        {
            /// <summary>
            /// UnmanagedCallersOnly with stdcall lets this method's address be handed out as an
            /// unmanaged function pointer.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // Returns ComputeSharp's status code unchanged.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixHardBorderShader>(effectImpl);
            }
        }
    }
}
