/*
 * Declares two Direct2D pixel shaders for a general matrix transform, a soft-border one and a
 * hard-border one, each with an stdcall factory that native code can call to create the effect.
 * The hard-border shader maps each output scene position back through an inverse matrix and
 * samples the input at that point.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class FilterDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct MatrixSoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Marked stdcall and unmanaged-callable so it can be handed to native code as a
                /// function pointer; it creates the effect for this shader type and returns the int
                /// status from CreateEffectUnsafe.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateSoftBorderEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixSoftBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            [AutoConstructor]
            internal readonly partial struct MatrixHardBorderShader
                : ID2D1PixelShader
            {
                private readonly HardBorderConstants borderConstants;
                private readonly MatrixConstants transformConstants;

                /// <summary>
                /// The matrix must already be the inverse of the forward transform, because Execute
                /// maps output positions to input positions, not the other way round.
                /// </summary>
                public MatrixHardBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
                {
                    this.borderConstants = new HardBorderConstants(inputRect);
                    this.transformConstants = new MatrixConstants(invTransformMatrix);
                }

                /// <summary>
                /// Works backwards from each output pixel: if the forward transform scales by 2,
                /// the inverse halves, so output scene position (10, 4) samples the input at (5,
                /// 2). The complex input and scene-position attributes let the shader read at these
                /// arbitrary coordinates.
                /// </summary>
                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                    return borderConstants.GetSample(samplePos);
                }

                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateHardBorderEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixHardBorderShader>(effectImpl);
                }
            }
        }
    }
}
