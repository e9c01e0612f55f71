/*
 * Two Direct2D pixel shaders for a scale-only affine transform. Each maps the output pixel's scene
 * position into scaled-up sample space, turns that into a position for a linear downscale sample,
 * and reads the single input through border-handling constants. The two differ only in the border
 * constants they use: the hard-border shader holds HardBorderNoRotationConstants, and the
 * soft-border one carries its own border constants. Both are built once from the input rectangle
 * and the scale values, then run per pixel.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class NearestNeighborUpLinearDownDrawTransform : AffineTransform2DEffect2.BaseDrawTransform
        {
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleOnlySoftBorderShader : ID2D1PixelShader
            {
                /// <summary>
                /// The inputRect sets the border, scaledUpInvScale drives the scene-to-sample
                /// mapping, and scaleUp drives the downscale step, so each argument feeds exactly
                /// one constants field.
                /// </summary>
                public ScaleOnlySoftBorderShader(
                    RectInt32 inputRect,
                    Vector2Double scaledUpInvScale,
                    Vector2Double scaleUp)
                {
                    borderConstants = new(inputRect);
                    transformConstants = new(scaledUpInvScale);
                    linearDownConstants = new(scaleUp);
                }

                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // The input is declared complex because this position generally differs from
                    // the output pixel, so the shader samples at arbitrary points.
                    Float2 scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    Float2 linearSamplePos = this.linearDownConstants.GetLinearSamplePos(scaledUpPos);
                    // Border handling comes last, so it acts on the final sample position rather
                    // than the scene position.
                    return this.borderConstants.GetSample(linearSamplePos);
                }

                /// <summary>
                /// Native-callable stdcall factory that creates this shader's effect through
                /// effectImpl and returns the resulting status code.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlySoftBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct ScaleOnlyHardBorderShader : ID2D1PixelShader
            {
                private readonly HardBorderNoRotationConstants borderConstants;
                private readonly ScaleOnlyConstants transformConstants;
                private readonly NearestNeighborUpLinearDownConstants linearDownConstants;

                public ScaleOnlyHardBorderShader(
                    RectInt32 inputRect,
                    Vector2Double scaledUpInvScale,
                    Vector2Double scaleUp)
                {
                    borderConstants = new(inputRect);
                    transformConstants = new(scaledUpInvScale);
                    linearDownConstants = new(scaleUp);
                }

                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // The order matters: each step takes the previous step's output as its input.
                    Float2 scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    Float2 linearSamplePos = this.linearDownConstants.GetLinearSamplePos(scaledUpPos);
                    return this.borderConstants.GetSample(linearSamplePos);
                }
            }
        }
    }
}
