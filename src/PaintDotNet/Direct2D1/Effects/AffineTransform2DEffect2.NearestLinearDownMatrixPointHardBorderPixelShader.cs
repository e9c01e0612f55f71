/*
 * Computes each output pixel of a Direct2D pixel shader. It maps the pixel's scene position into
 * the scaled-up sample space and derives four multisample positions from that point. It samples
 * the center and all four positions, then lets multisample4xConstants blend the five results. Each
 * sample tests bounds at the nearest-neighbor position but reads color at the linear-down
 * position, giving a hard border.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using CommunityToolkit.HighPerformance.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct MatrixHardBorderShader : ID2D1PixelShader
            {
                float4 ID2D1PixelShader.Execute()
                {
                    float2 scenePos = D2D.GetScenePosition().XY;
                    float2 scaledUpPos = transformConstants.TransformSceneToSamplePosition(scenePos);

                    float2 scaledUpPos1 = multisample4xConstants.GetSamplePos1(scaledUpPos);
                    float2 scaledUpPos2 = multisample4xConstants.GetSamplePos2(scaledUpPos);
                    float2 scaledUpPos3 = multisample4xConstants.GetSamplePos3(scaledUpPos);
                    float2 scaledUpPos4 = multisample4xConstants.GetSamplePos4(scaledUpPos);

                    // The center sample is taken alongside the four offset samples and passed as
                    // the first argument to CombineSamples.
                    float4 linearSample = GetSample(scaledUpPos);
                    float4 sample1 = GetSample(scaledUpPos1);
                    float4 sample2 = GetSample(scaledUpPos2);
                    float4 sample3 = GetSample(scaledUpPos3);
                    float4 sample4 = GetSample(scaledUpPos4);

                    return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
                }

                private float4 GetSample(float2 scaledUpPos)
                {
                    // Bounds are judged at the nearest sample position while color is read at the
                    // linear position, and GetHardSample receives both, so near the edge the two
                    // can disagree.
                    bool isSamplePosInBounds = borderConstants.baseConstants.IsSamplePositionInBounds(
                        linearDownConstants.GetNearestSamplePos(scaledUpPos));

                    float2 linearSamplePos = linearDownConstants.GetLinearSamplePos(scaledUpPos);

                    return borderConstants.baseConstants.GetHardSample(linearSamplePos, isSamplePosInBounds);
                }

                /// <summary>
                /// The stdcall UnmanagedCallersOnly signature lets native code call this as an
                /// effect factory pointer, which forwards to ComputeSharp for this shader type.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateShaderEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixHardBorderShader>(effectImpl);
                }
            }
        }
    }
}
