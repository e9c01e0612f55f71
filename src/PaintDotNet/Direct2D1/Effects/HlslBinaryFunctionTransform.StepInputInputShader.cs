/*
 * Builds a per-channel threshold mask from two images. Each output channel is 1 where the second
 * input's channel is at least the first input's, and 0 otherwise. The attributes declare two
 * simple inputs read with point filtering, and CreateTransform returns the default transform. The
 * unmanaged entrypoint lets Direct2D create the effect for this shader type.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ComputeSharp.D2D1.D2D;
using static ComputeSharp.Hlsl;

#pragma warning disable IDE0065, CS0465

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryFunctionTransform
    {
        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct StepInputInputShader
            : IPixelShader<StepInputInputShader>
        {
            static IPixelShaderTransformImpl IPixelShader<StepInputInputShader>.CreateTransform(in StepInputInputShader shader)
            {
                return PixelShaderTransforms.CreateDefault<StepInputInputShader>(in shader);
            }

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // HLSL step(a, b) yields 1 when b >= a, so input 0 is the threshold and input 1 is
                // the tested value. For example, with a channel of 0.5 in input 0, a value of 0.7
                // in input 1 gives 1 and 0.3 gives 0. Alpha is stepped as well.
                return Step(GetInput(0), GetInput(1));
            }

            /// <summary>
            /// Unmanaged entrypoint that creates the D2D effect for the current shader type.
            /// </summary>
            /// <param name="effectImpl">Receives the created COM effect.</param>
            /// <returns>The <c>HRESULT</c> for the operation.</returns>
            [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
            internal static unsafe int CreateStepInputInputEffect(void** effectImpl)
            {
                return global::ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<global::PaintDotNet.Direct2D1.Effects.HlslBinaryFunctionTransform.StepInputInputShader>(effectImpl);
            }
        }
    }
}
