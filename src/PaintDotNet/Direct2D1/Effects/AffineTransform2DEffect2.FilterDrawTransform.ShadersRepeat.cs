/*
 * Two Direct2D pixel shaders built with ComputeSharp draw an affine-transformed image by inverse
 * mapping. For each output pixel, Execute takes the scene position, converts it to an input
 * position through the transform constants, and asks the border constants for the sample there.
 * One shader takes a full matrix, and the other pairs scale and translation with point filtering.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable enable

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class FilterDrawTransform : BaseDrawTransform
        {
#pragma warning disable SA1203 // Constants should appear before fields
            [D2DGeneratedPixelShaderDescriptor]
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DRequiresScenePosition]
            internal readonly partial struct MatrixSoftBorderShader : ID2D1PixelShader
#pragma warning restore SA1203 // Constants should appear before fields
            {
                /// <summary>
                /// Both constant blocks are readonly and set when the shader value is built;
                /// Execute reads no other state.
                /// </summary>
                private readonly SoftBorderConstants borderConstants;
                private readonly MatrixConstants transformConstants;

                /// <summary>
                /// The matrix converts output scene positions into input sample positions, and
                /// inputRect is what the border constants sample against.
                /// </summary>
                public MatrixSoftBorderShader(
                    RectInt32 inputRect,
                    Matrix3x2Double invTransformMatrix)
                {
                    this.borderConstants = new(inputRect);
                    this.transformConstants = new(invTransformMatrix);
                }

                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // The input is declared complex because this position can land anywhere in the
                    // input, not only under the current pixel.
                    Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                    return borderConstants.GetSample(samplePos);
                }
            }

#pragma warning disable SA1203 // Constants should appear before fields
            [D2DGeneratedPixelShaderDescriptor]
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleTranslationOnlyHardBorderShader : ID2D1PixelShader
#pragma warning restore SA1203 // Constants should appear before fields
            {
                private readonly HardBorderNoRotationConstants borderConstants;
                private readonly ScaleTranslationOnlyConstants transformConstants;

                /// <summary>
                /// This is the same path as the matrix shader, but the point filter declared for
                /// input 0 keeps samples from being blended between texels.
                /// </summary>
                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                    return borderConstants.GetSample(samplePos);
                }

                /// <summary>
                /// Stdcall with UnmanagedCallersOnly lets native code call this as the effect
                /// factory; ComputeSharp writes the new effect into effectImpl and returns its
                /// status code.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlyHardBorderShader>(effectImpl);
                }
            }
        }
    }
}
