/*
 * Defines two Direct2D pixel shaders for an affine transform that maps each output pixel back into
 * the source through a matrix, with soft or hard border handling. Both shaders read the same one
 * complex input and need the scene position. They are built from matrix, up-to-linear-down and 4x
 * multisample constant blocks. The hard-border shader takes five samples per pixel, one at the
 * transformed position and four at offsets from it, and blends them.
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
            [D2DGeneratedPixelShaderDescriptor]
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DRequiresScenePosition]
            internal readonly partial struct MatrixSoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Each constants field carries its own part of the sampling setup, so the shader
                /// holds no state beyond these values.
                /// </summary>
                private readonly SoftBorderConstants borderConstants;
                private readonly MatrixConstants transformConstants;
                private readonly NearestNeighborUpLinearDownConstants linearDownConstants;
                private readonly Multisample4xConstants multisample4xConstants;

                /// <summary>
                /// The stdcall, unmanaged-callable form lets native code call this as an effect
                /// factory, with the new effect written through effectImpl.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixSoftBorderShader>(effectImpl);
                }
            }

            [D2DGeneratedPixelShaderDescriptor]
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DRequiresScenePosition]
            internal readonly partial struct MatrixHardBorderShader
                : ID2D1PixelShader
            {
                private readonly HardBorderConstants borderConstants;
                private readonly MatrixConstants transformConstants;
                private readonly NearestNeighborUpLinearDownConstants linearDownConstants;
                private readonly Multisample4xConstants multisample4xConstants;

                private Float4 GetSample(Float2 scaledUpPos)
                {
                    // The in-bounds test uses the nearest-neighbour position, so the hard edge
                    // follows whole source pixels even though the colour comes from a linear
                    // sample.
                    bool inBounds = borderConstants.baseConstants.IsSamplePositionInBounds(linearDownConstants.GetNearestSamplePos(scaledUpPos));
                    Float2 linearSamplePos = linearDownConstants.GetLinearSamplePos(scaledUpPos);
                    return borderConstants.baseConstants.GetHardSample(linearSamplePos, inBounds);
                }

                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // Every later position is derived from this transformed point, so all five
                    // samples share one matrix transform.
                    Float2 scaledUpPos = transformConstants.TransformSceneToSamplePosition(scenePos);
                    Float2 scaledUpPos1 = multisample4xConstants.GetSamplePos1(scaledUpPos);
                    Float2 scaledUpPos2 = multisample4xConstants.GetSamplePos2(scaledUpPos);
                    Float2 scaledUpPos3 = multisample4xConstants.GetSamplePos3(scaledUpPos);
                    Float2 scaledUpPos4 = multisample4xConstants.GetSamplePos4(scaledUpPos);
                    // The centre sample goes through the same border test as the four offset
                    // samples before CombineSamples weighs them together.
                    Float4 linearSample = GetSample(scaledUpPos);
                    Float4 sample1 = GetSample(scaledUpPos1);
                    Float4 sample2 = GetSample(scaledUpPos2);
                    Float4 sample3 = GetSample(scaledUpPos3);
                    Float4 sample4 = GetSample(scaledUpPos4);
                    return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
                }
            }
        }
    }
}
