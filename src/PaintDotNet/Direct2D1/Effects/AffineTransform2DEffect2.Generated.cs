/*
 * Gives Direct2D a native-callable factory that creates an effect instance for the 16x multisample
 * matrix hard-border shader through ComputeSharp's pixel-shader effect helper.
 */
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class Multisample16xDrawTransform
        : BaseDrawTransform
    {
        internal readonly partial struct MatrixHardBorderShader : ID2D1PixelShader
        {
            /// <summary>
            /// The stdcall UnmanagedCallersOnly attribute means only native code can call this,
            /// through a function pointer.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixHardBorderShader>(effectImpl);
            }
        }
    }
}
