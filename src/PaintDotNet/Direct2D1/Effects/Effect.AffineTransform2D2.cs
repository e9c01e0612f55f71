/*
 * Defines two Direct2D pixel shaders that draw an affine-transformed image by mapping each output
 * pixel back into the input. Each Execute takes the pixel's scene position and maps it through the
 * transform constants into a scaled-up sample space. The down-scaling constants then turn that
 * point into a linear sample position, and the border constants read the input there and decide
 * what lies outside the input rectangle. The two shaders differ only in their transform and border
 * constant types.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using matrix = PaintDotNet.Rendering.Matrix3x2Double;
using vector = PaintDotNet.Rendering.Vector2Double;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class NearestNeighborUpLinearDownDrawTransform
            : BaseDrawTransform
        {
            [D2DInputComplex(0)]
            [D2DInputCount(1)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleTranslationOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// The border step comes last, so the in-or-out test is made on the final position
                /// actually sampled rather than on the scaled-up point.
                /// </summary>
                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    Float2 scaledUpPos = transformConstants.TransformSceneToSamplePosition(scenePos);
                    Float2 linearSamplePos = linearDownConstants.GetLinearSamplePos(scaledUpPos);
                    return borderConstants.GetSample(linearSamplePos);
                }

                /// <summary>
                /// Uses the stdcall convention so native Direct2D can call this as the effect
                /// factory. It writes the new effect through effectImpl and returns the status from
                /// CreateEffectUnsafe.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlyHardBorderShader>(effectImpl);
                }
            }

            [D2DInputComplex(0)]
            [D2DInputCount(1)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct MatrixSoftBorderShader
                : ID2D1PixelShader
            {
                private readonly SoftBorderConstants borderConstants;
                private readonly MatrixConstants transformConstants;
                private readonly NearestNeighborUpLinearDownConstants linearDownConstants;

                /// <summary>
                /// All three constant blocks are set once here, and the fields are readonly. A
                /// different input rectangle, matrix or scale therefore needs a new shader value.
                /// </summary>
                public MatrixSoftBorderShader(
                    RectInt32 inputRect,
                    matrix scaledUpInvTransformMatrix,
                    vector scaleUp)
                {
                    borderConstants = new SoftBorderConstants(inputRect);
                    transformConstants = new MatrixConstants(scaledUpInvTransformMatrix);
                    linearDownConstants = new NearestNeighborUpLinearDownConstants(scaleUp);
                }

                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    Float2 scaledUpPos = transformConstants.TransformSceneToSamplePosition(scenePos);
                    Float2 linearSamplePos = linearDownConstants.GetLinearSamplePos(scaledUpPos);
                    return borderConstants.GetSample(linearSamplePos);
                }
            }
        }
    }
}
