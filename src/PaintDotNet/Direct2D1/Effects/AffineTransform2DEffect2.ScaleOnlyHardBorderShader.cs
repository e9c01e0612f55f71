/*
 * Defines a Direct2D pixel shader with a single complex input. For each output pixel, it maps the
 * scene position into scaled-up sample space and takes that point plus four offset points. It
 * reads each point with linear sampling and soft-border handling, then blends the five reads. The
 * constructor fills four constant groups, and Execute uses them in order: transform, multisample
 * offsets, linear-down position, border read, combine.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    partial class AffineTransform2DEffect2
    {
        partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
        {
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DShaderProfile(D2D1ShaderProfile.PixelShader50)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct MixedScaleOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// The four constant groups are readonly and set once in the constructor, so every
                /// pixel the shader runs uses the same values.
                /// </summary>
                private readonly SoftBorderConstants borderConstants;
                private readonly ScaleOnlyConstants transformConstants;
                private readonly NearestNeighborUpLinearDownConstants linearDownConstants;
                private readonly Multisample4xConstants multisample4xConstants;

                public MixedScaleOnlySoftBorderShader(
                    RectInt32 inputRect,
                    Vector2Double scaledUpInvScale,
                    Vector2Double scaleUp)
                {
                    this.borderConstants = new SoftBorderConstants(inputRect);
                    this.transformConstants = new ScaleOnlyConstants(scaledUpInvScale);
                    this.linearDownConstants = new NearestNeighborUpLinearDownConstants(scaleUp);
                    // The unit offset is scaled by scaledUpInvScale, the same factor that maps
                    // scene positions, so the four extra taps are spaced in scaled-up sample
                    // units.
                    this.multisample4xConstants = new Multisample4xConstants(Msaa4xUnitOffset * scaledUpInvScale);
                }

                /// <summary>
                /// Every tap is first turned into a linear-sampling position and only then passed
                /// to the border constants, so border handling sees the adjusted position.
                /// </summary>
                private Float4 GetSample(Float2 scaledUpPos)
                {
                    Float2 linearDownPos = this.linearDownConstants.GetLinearSamplePos(scaledUpPos);
                    return this.borderConstants.GetSample(linearDownPos);
                }

                // Executes the shader.
                public Float4 Execute()
                {
                    // The scene position is available only because of D2DRequiresScenePosition.
                    Float2 pos = D2D.GetScenePosition().XY;
                    Float2 scaledUpPos1 = this.transformConstants.TransformSceneToSamplePosition(pos);
                    // All four extra positions are offsets from scaledUpPos1, the transformed
                    // centre.
                    Float2 scaledUpPos2 = this.multisample4xConstants.GetSamplePos1(scaledUpPos1);
                    Float2 scaledUpPos3 = this.multisample4xConstants.GetSamplePos2(scaledUpPos1);
                    Float2 scaledUpPos4 = this.multisample4xConstants.GetSamplePos3(scaledUpPos1);
                    Float2 scaledUpPos5 = this.multisample4xConstants.GetSamplePos4(scaledUpPos1);

                    Float4 sample1 = GetSample(scaledUpPos1);
                    Float4 sample2 = GetSample(scaledUpPos2);
                    Float4 sample3 = GetSample(scaledUpPos3);
                    Float4 sample4 = GetSample(scaledUpPos4);
                    Float4 sample5 = GetSample(scaledUpPos5);
                    return this.multisample4xConstants.CombineSamples(sample1, sample2, sample3, sample4, sample5);
                }
            }
        }
    }
}
