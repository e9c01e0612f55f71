/*
 * Each shader computes one output pixel of a scaled, or scaled and translated, image by taking
 * four samples around the mapped position and blending them. Execute reads the pixel's scene
 * position and maps it into input space with the transform constants. It derives four nearby
 * sample positions from the multisample constants and reads each one through the border constants.
 * It then returns the four results combined by the multisample constants. All constants are fixed
 * in the constructor from the input rectangle and the inverse scale, plus the inverse offset in
 * the second shader.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class Multisample4xDrawTransform
        : BaseDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ScaleOnlyHardBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// In a ComputeSharp D2D1 shader, fields are packed into the shader's constant buffer,
            /// so these three values are all the per-draw state that Execute reads.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly ScaleOnlyConstants transformConstants;
            private readonly Multisample4xConstants multisample4xConstants;

            public ScaleOnlyHardBorderShader(
                RectInt32 inputRect,
                Vector2Double invScale)
            {
                borderConstants = new(inputRect);
                transformConstants = new(invScale);
                // The unit offset is multiplied by invScale, the same scale that maps scene
                // positions to sample positions, so the four-sample pattern stretches or shrinks
                // with the transform.
                multisample4xConstants = new(Msaa4xUnitOffset * invScale);
            }

            public Float4 Execute()
            {
                // GetScenePosition is available only because of the D2DRequiresScenePosition
                // attribute; only the X and Y components are used.
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                Float2 samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                Float2 samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                Float2 samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                Float2 samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);
                // Every sample goes through the border constants built from inputRect, which
                // decide what a position near or past the input's edge returns.
                Float4 sample1 = borderConstants.GetSample(samplePos1);
                Float4 sample2 = borderConstants.GetSample(samplePos2);
                Float4 sample3 = borderConstants.GetSample(samplePos3);
                Float4 sample4 = borderConstants.GetSample(samplePos4);
                return multisample4xConstants.CombineSamples(sample1, sample2, sample3, sample4);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct ScaleTranslationOnlySoftBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Soft border constants replace the hard ones here, and the transform constants also
            /// take an offset.
            /// </summary>
            private readonly SoftBorderConstants borderConstants;
            private readonly ScaleTranslationOnlyConstants transformConstants;
            private readonly Multisample4xConstants multisample4xConstants;

            public ScaleTranslationOnlySoftBorderShader(
                RectInt32 inputRect,
                Vector2Double invScale,
                Vector2Double invOffset)
            {
                borderConstants = new(inputRect);
                transformConstants = new(invScale, invOffset);
                multisample4xConstants = new(Msaa4xUnitOffset * invScale);
            }

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                // Unlike the scale-only shader, this mapping also applies invOffset.
                Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                Float2 samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                Float2 samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                Float2 samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                Float2 samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);
                Float4 sample1 = borderConstants.GetSample(samplePos1);
                Float4 sample2 = borderConstants.GetSample(samplePos2);
                Float4 sample3 = borderConstants.GetSample(samplePos3);
                Float4 sample4 = borderConstants.GetSample(samplePos4);
                return multisample4xConstants.CombineSamples(sample1, sample2, sample3, sample4);
            }
        }
    }
}
