using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable IDE0065, CS0465

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryFunctionTransform
    {
        internal readonly partial struct ReflectValueValueShader
            : IValue1Value2Shader<ReflectValueValueShader>
        {
            /// <summary>
            /// Unmanaged entrypoint that creates the D2D effect for the current shader type.
            /// </summary>
            /// <param name="effectImpl">Receives the created COM effect.</param>
            /// <returns>The <c>HRESULT</c> for the operation.</returns>
            [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
            internal static unsafe int CreateReflectValueValueEffect(void** effectImpl)
            {
                // Native code calls this through a function pointer when Direct2D instantiates the
                // effect, so the HRESULT is returned rather than thrown across the unmanaged
                // boundary.
                return global::ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<global::PaintDotNet.Direct2D1.Effects.HlslBinaryFunctionTransform.ReflectValueValueShader>(effectImpl);
            }
        }
    }
}
