/*
 * Builds the pixel shaders for a draw step that takes 16 samples per output pixel for an affine
 * transform. The four OnCreate overrides each cover one kind of transform: translation only, scale
 * only, scale plus translation, or a full matrix. Each override picks a soft-border or hard-border
 * shader variant and wraps it in a shader descriptor. Each shader maps its scene position into
 * input space and places 16 sample points around that spot. It then reads each point through the
 * border rules and combines the colors into one pixel.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class Multisample16xDrawTransform
        : BaseDrawTransform
    {
        public Multisample16xDrawTransform(IDeviceEffectContext effectContext)
            : base(effectContext, 1.0)
        {
            // Min, mag and mip linear filtering means each of the 16 reads is itself interpolated
            // between neighbouring texels rather than snapped to the nearest one.
            Filter = TextureFilter.MinMagMipLinear;
        }

        /// <summary>
        /// Translation-only case: the shader needs only the offset. Each output pixel is the input
        /// shifted by a constant amount before the 16 samples are placed around it.
        /// </summary>
        protected override ShaderDescriptor OnCreateTranslationOnlyShader(
            RectInt32 inputRect,
            Vector2Double offset,
            bool softBorder)
        {
            // softBorder only picks which border variant the samples go through. The transform
            // data handed to the shader is the same in both branches.
            if (softBorder)
            {
                TranslationOnlySoftBorderShader shader = new(InputRect, offset);
                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                TranslationOnlyHardBorderShader shader = new(InputRect, offset);
                return GetPixelShaderDescriptor(in shader);
            }
        }

        /// <summary>
        /// Scale-only case: per-axis factors are handed to the shader, with no offset.
        /// </summary>
        protected override ShaderDescriptor OnCreateScaleOnlyShader(
            RectInt32 inputRect,
            Vector2Double scale,
            bool softBorder)
        {
            if (softBorder)
            {
                ScaleOnlySoftBorderShader shader = new(InputRect, scale);
                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                ScaleOnlyHardBorderShader shader = new(InputRect, scale);
                return GetPixelShaderDescriptor(in shader);
            }
        }

        /// <summary>
        /// Scale-plus-translation case: both vectors are handed over, and no matrix is built.
        /// </summary>
        protected override ShaderDescriptor OnCreateScaleTranslationOnlyShader(
            RectInt32 inputRect,
            Vector2Double scale,
            Vector2Double offset,
            bool softBorder)
        {
            if (softBorder)
            {
                ScaleTranslationOnlySoftBorderShader shader = new(InputRect, scale, offset);
                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                ScaleTranslationOnlyHardBorderShader shader = new(InputRect, scale, offset);
                return GetPixelShaderDescriptor(in shader);
            }
        }

        /// <summary>
        /// General case: the whole 3x2 matrix goes to the shader, which also covers rotation and
        /// skew.
        /// </summary>
        protected override ShaderDescriptor OnCreateMatrixShader(
            RectInt32 inputRect,
            Matrix3x2Double transformMatrix,
            bool softBorder)
        {
            if (softBorder)
            {
                MatrixSoftBorderShader shader = new(InputRect, transformMatrix);
                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                MatrixHardBorderShader shader = new(InputRect, transformMatrix);
                return GetPixelShaderDescriptor(in shader);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct TranslationOnlySoftBorderShader(
            RectInt32 inputRect,
            Vector2Double invOffset) : ID2D1PixelShader
        {
            /// <summary>
            /// The attributes declare one complex input, which is sampled at arbitrary positions,
            /// and a need for the scene position. These three constant blocks come from the primary
            /// constructor's arguments and stay fixed because the struct is readonly.
            /// borderConstants is built from inputRect, so GetSample knows the input's bounds.
            /// </summary>
            private readonly SoftBorderConstants borderConstants = new(inputRect);
            /// <summary>
            /// transformConstants holds only the offset, as no scale or matrix applies in this
            /// variant.
            /// </summary>
            private readonly TranslationOnlyConstants transformConstants = new(invOffset);
            /// <summary>
            /// Msaa16xUnitOffsets supplies the pattern that GetSamplePos1 through GetSamplePos16
            /// use to place points around the center.
            /// </summary>
            private readonly Multisample16xConstants multisample16xConstants = new(Msaa16xUnitOffsets);

            /// <summary>
            /// Runs once per output pixel with a fixed count of 16 positions, 16 reads and one
            /// combine, so there are no loops or branches.
            /// </summary>
            public Float4 Execute()
            {
                // Map from D2D scene position into the real image (in device pixels)
                Float2 scenePosition = D2D.GetScenePosition().XY;
                // The transformed point is the center of the sample pattern in input space.
                Float2 transformedInputPosition = transformConstants.TransformSceneToSamplePosition(scenePosition);

                // The 16 positions form four groups of four, all relative to the same transformed
                // center.
                Float2 pos1 = multisample16xConstants.GetSamplePos1(transformedInputPosition);
                Float2 pos2 = multisample16xConstants.GetSamplePos2(transformedInputPosition);
                Float2 pos3 = multisample16xConstants.GetSamplePos3(transformedInputPosition);
                Float2 pos4 = multisample16xConstants.GetSamplePos4(transformedInputPosition);

                Float2 pos5 = multisample16xConstants.GetSamplePos5(transformedInputPosition);
                Float2 pos6 = multisample16xConstants.GetSamplePos6(transformedInputPosition);
                Float2 pos7 = multisample16xConstants.GetSamplePos7(transformedInputPosition);
                Float2 pos8 = multisample16xConstants.GetSamplePos8(transformedInputPosition);

                Float2 pos9 = multisample16xConstants.GetSamplePos9(transformedInputPosition);
                Float2 pos10 = multisample16xConstants.GetSamplePos10(transformedInputPosition);
                Float2 pos11 = multisample16xConstants.GetSamplePos11(transformedInputPosition);
                Float2 pos12 = multisample16xConstants.GetSamplePos12(transformedInputPosition);

                Float2 pos13 = multisample16xConstants.GetSamplePos13(transformedInputPosition);
                Float2 pos14 = multisample16xConstants.GetSamplePos14(transformedInputPosition);
                Float2 pos15 = multisample16xConstants.GetSamplePos15(transformedInputPosition);
                Float2 pos16 = multisample16xConstants.GetSamplePos16(transformedInputPosition);

                // Each read goes through borderConstants, so border handling is applied per sample
                // point rather than once per pixel.
                Float4 color1 = borderConstants.GetSample(pos1);
                Float4 color2 = borderConstants.GetSample(pos2);
                Float4 color3 = borderConstants.GetSample(pos3);
                Float4 color4 = borderConstants.GetSample(pos4);

                Float4 color5 = borderConstants.GetSample(pos5);
                Float4 color6 = borderConstants.GetSample(pos6);
                Float4 color7 = borderConstants.GetSample(pos7);
                Float4 color8 = borderConstants.GetSample(pos8);

                Float4 color9 = borderConstants.GetSample(pos9);
                Float4 color10 = borderConstants.GetSample(pos10);
                Float4 color11 = borderConstants.GetSample(pos11);
                Float4 color12 = borderConstants.GetSample(pos12);

                Float4 color13 = borderConstants.GetSample(pos13);
                Float4 color14 = borderConstants.GetSample(pos14);
                Float4 color15 = borderConstants.GetSample(pos15);
                Float4 color16 = borderConstants.GetSample(pos16);

                // All 16 colors go to CombineSamples in order, so color i lines up with position
                // i.
                Float4 result = multisample16xConstants.CombineSamples(
                    color1,
                    color2,
                    color3,
                    color4,
                    color5,
                    color6,
                    color7,
                    color8,
                    color9,
                    color10,
                    color11,
                    color12,
                    color13,
                    color14,
                    color15,
                    color16);

                return result;
            }
        }
    }
}
