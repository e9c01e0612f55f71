/*
 * Builds the Direct2D pixel shaders that the 4x linear multisample draw transform uses for an
 * affine transform. Each of the four overrides handles one kind of transform: offset, scale, scale
 * plus offset, or a full matrix. Each also takes a soft-border flag, builds the matching shader
 * struct from the transform's InputRect and the transform values, and returns its descriptor from
 * GetPixelShaderDescriptor. The translation-only shaders map each output pixel's scene position
 * back into input space and derive four more positions from Msaa4xUnitOffset. They read all five
 * positions through border constants and merge them with CombineSamples. The 16x transform's
 * matrix hard-border shader also gets its unmanaged effect factory here.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    using AutoConstructorAttribute = RepeatedAutoConstructorAttribute; // .10.cs holds the [AutoConstructor] of MatrixHardBorderShader
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class LinearMultisample16xDrawTransform
           : BaseDrawTransform
        {
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            [AutoConstructor]
            internal readonly partial struct MatrixHardBorderShader : ID2D1PixelShader, ID2D1PixelShaderDescriptor<MatrixHardBorderShader>
            {
                /// <summary>
                /// Unmanaged stdcall entry point, so native Direct2D code can call it as an effect
                /// factory; it passes effectImpl to ComputeSharp's CreateEffectUnsafe for this
                /// shader type and returns that call's int status unchanged.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixHardBorderShader>(effectImpl);
                }
            }
        }

        internal sealed partial class LinearMultisample4xDrawTransform
            : BaseDrawTransform
        {
            /// <summary>
            /// Builds the transform on the given effect context.
            /// </summary>
            public LinearMultisample4xDrawTransform(IDeviceEffectContext effectContext)
                :base(effectContext, 1)
            {
                // Sets this transform's Filter to the multisample linear mode; the
                // translation-only shaders in this class take and merge their own five samples in
                // Execute.
                this.Filter = TextureFilter.San_Multisample_Linear;
            }

            protected override ShaderDescriptor OnCreateTranslationOnlyShader(
                    RectInt32 inputRect,
                    Vector2Double offset,
                    bool softBorder
                    )
            {
                // The border constants of both variants are built from this transform's InputRect
                // property.
                RectInt32 inputRect2 = this.InputRect;

                // The flag picks the soft variant, which holds SoftBorderConstants, or the hard
                // variant, which holds HardBorderNoRotationConstants; both get the same rectangle
                // and offset, so only edge handling and input filtering differ.
                if (!softBorder)
                {
                    var shader = new TranslationOnlyHardBorderShader(inputRect2, offset);
                    // The shader is passed by readonly reference, and the returned
                    // ShaderDescriptor is this override's result.
                    return this.GetPixelShaderDescriptor(in shader);
                }
                else
                {
                    var shader = new TranslationOnlySoftBorderShader(inputRect2, offset);
                    return this.GetPixelShaderDescriptor(in shader);
                }
            }

            protected override ShaderDescriptor OnCreateScaleOnlyShader(
                RectInt32 inputRect,
                Vector2Double scale,
                bool softBorder
                )
            {
                // Same pattern as the translation case, with a per-axis scale in place of the
                // offset.
                RectInt32 inputRect2 = this.InputRect;

                if (!softBorder)
                {
                    var shader = new ScaleOnlyHardBorderShader(inputRect2, scale);
                    return this.GetPixelShaderDescriptor(in shader);
                }
                else
                {
                    var shader = new ScaleOnlySoftBorderShader(inputRect2, scale);
                    return this.GetPixelShaderDescriptor(in shader);
                }
            }

            protected override ShaderDescriptor OnCreateScaleTranslationOnlyShader(
                RectInt32 inputRect,
                Vector2Double scale,
                Vector2Double offset,
                bool softBorder
                )
            {
                // Scale and offset both go into the shader unchanged; which one is applied first
                // is left to the shader's constants.
                RectInt32 inputRect2 = this.InputRect;

                if (!softBorder)
                {
                    var shader = new ScaleTranslationOnlyHardBorderShader(inputRect2, scale, offset);
                    return this.GetPixelShaderDescriptor(in shader);
                }
                else
                {
                    var shader = new ScaleTranslationOnlySoftBorderShader(inputRect2, scale, offset);
                    return this.GetPixelShaderDescriptor(in shader);
                }
            }

            protected override ShaderDescriptor OnCreateMatrixShader(
                RectInt32 inputRect,
                Matrix3x2Double transformMatrix,
                bool softBorder
                )
            {
                // General matrix case: the whole Matrix3x2Double goes into the shader, so rotation
                // and skew are possible here, unlike in the other three overrides.
                RectInt32 inputRect2 = this.InputRect;

                if (!softBorder)
                {
                    var shader = new MatrixHardBorderShader(inputRect2, transformMatrix);
                    return this.GetPixelShaderDescriptor(in shader);
                }
                else
                {
                    var shader = new MatrixSoftBorderShader(inputRect2, transformMatrix);
                    return this.GetPixelShaderDescriptor(in shader);
                }
            }

            /// <summary>
            /// The implementation of the shader that is used when:
            /// * The transformation matrix is orthogonal (scale+translate), and
            /// * The special border mode of <see cref="BorderMode.Hard"/> is NOT being used.
            /// </summary>
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct TranslationOnlySoftBorderShader
                : ID2D1PixelShader, ID2D1PixelShaderDescriptor<TranslationOnlySoftBorderShader>
            {
                /// <summary>
                /// Decides what a read at a given position returns, including positions outside the
                /// input rectangle.
                /// </summary>
                private readonly SoftBorderConstants borderConstants;
                /// <summary>
                /// Maps an output scene position back to the input position to sample.
                /// </summary>
                private readonly TranslationOnlyConstants transformConstants;
                /// <summary>
                /// Turns one sample position into four offset positions and merges the five reads.
                /// </summary>
                private readonly Multisample4xConstants multisample4xConstants;

                public TranslationOnlySoftBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invOffset
                    )
                {
                    this.borderConstants = new SoftBorderConstants(inputRect);
                    // The constructor names the value invOffset, so it is expected to already map
                    // scene positions back into input space.
                    this.transformConstants = new TranslationOnlyConstants(invOffset);
                    // A single unit offset, converted to double precision, is the only input from
                    // which all four extra sample positions are derived.
                    this.multisample4xConstants = new Multisample4xConstants(
                        (Vector2Double)BaseDrawTransform.Msaa4xUnitOffset
                        );
                }

                public float4 Execute()
                {
                    // Available only because the struct carries D2DRequiresScenePosition; only the
                    // XY part is used.
                    float2 scenePos = D2D.GetScenePosition().XY;
                    float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                    // The four offset positions surround samplePos; D2DInputComplex(0) is what
                    // allows input 0 to be read at positions other than the current pixel.
                    float2 samplePos1 = this.multisample4xConstants.GetSamplePos1(samplePos);
                    float2 samplePos2 = this.multisample4xConstants.GetSamplePos2(samplePos);
                    float2 samplePos3 = this.multisample4xConstants.GetSamplePos3(samplePos);
                    float2 samplePos4 = this.multisample4xConstants.GetSamplePos4(samplePos);

                    // All five reads go through the border constants, so positions near or past
                    // the rectangle edge follow the soft border rule instead of reading the input
                    // directly.
                    float4 linearSample = this.borderConstants.GetSample(samplePos);
                    float4 sample1 = this.borderConstants.GetSample(samplePos1);
                    float4 sample2 = this.borderConstants.GetSample(samplePos2);
                    float4 sample3 = this.borderConstants.GetSample(samplePos3);
                    float4 sample4 = this.borderConstants.GetSample(samplePos4);

                    // The centre sample and the four offset samples are merged into the output
                    // colour.
                    float4 color = this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);

                    return color;
                }

                /// <summary>
                /// Same factory pattern as the 16x shader above, for this shader type.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<TranslationOnlySoftBorderShader>(effectImpl);
                }
            }

            /// <summary>
            /// The implementation of the shader that is used when:
            /// * The transformation matrix is orthogonal (scale+translate), and
            /// * The special border mode of <see cref="BorderMode.Hard"/> is being used.
            /// </summary>
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct TranslationOnlyHardBorderShader
                : ID2D1PixelShader, ID2D1PixelShaderDescriptor<TranslationOnlyHardBorderShader>
            {
                /// <summary>
                /// Because D2DInputDescription requests MinMagMipPoint filtering for input 0, each
                /// read returns one texel instead of a bilinear blend, and these constants decide
                /// what a read near or past the rectangle edge returns.
                /// </summary>
                private readonly HardBorderNoRotationConstants borderConstants;
                private readonly TranslationOnlyConstants transformConstants;
                private readonly Multisample4xConstants multisample4xConstants;

                public TranslationOnlyHardBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invOffset
                    )
                {
                    this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                    this.transformConstants = new TranslationOnlyConstants(invOffset);
                    this.multisample4xConstants = new Multisample4xConstants(
                        (Vector2Double)BaseDrawTransform.Msaa4xUnitOffset
                        );
                }

                public float4 Execute()
                {
                    // Same steps as the soft shader; the only differences are the border constants
                    // used and the point filtering on the input.
                    float2 scenePos = D2D.GetScenePosition().XY;
                    float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                    float2 samplePos1 = this.multisample4xConstants.GetSamplePos1(samplePos);
                    float2 samplePos2 = this.multisample4xConstants.GetSamplePos2(samplePos);
                    float2 samplePos3 = this.multisample4xConstants.GetSamplePos3(samplePos);
                    float2 samplePos4 = this.multisample4xConstants.GetSamplePos4(samplePos);

                    float4 linearSample = this.borderConstants.GetSample(samplePos);
                    float4 sample1 = this.borderConstants.GetSample(samplePos1);
                    float4 sample2 = this.borderConstants.GetSample(samplePos2);
                    float4 sample3 = this.borderConstants.GetSample(samplePos3);
                    float4 sample4 = this.borderConstants.GetSample(samplePos4);

                    float4 color = this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);

                    return color;
                }
            }

        }
    }
}
