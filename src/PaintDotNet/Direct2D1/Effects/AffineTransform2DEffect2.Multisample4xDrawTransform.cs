/*
 * Builds the 4x multisampled pixel shaders that the affine transform effect uses to draw its
 * output. The class overrides four shader-creation hooks of BaseDrawTransform: translation only,
 * scale only, scale plus translation, and a full matrix. Each override uses the softBorder flag to
 * pick a hard-border or soft-border shader struct, fills it from the InputRect property and the
 * transform values, and returns its descriptor. When a shader runs, it maps each output pixel into
 * input space, reads four nearby samples there and blends them into one color.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class Multisample4xDrawTransform
        : BaseDrawTransform
    {
        /// <summary>
        /// Linear min, mag and mip filtering lets each of the four sub-samples interpolate between
        /// texels instead of snapping to the nearest one.
        /// </summary>
        public Multisample4xDrawTransform(IDeviceEffectContext effectContext)
            : base(effectContext, 1.0)
        {
            this.Filter = TextureFilter.MinMagMipLinear;
        }

        /// <summary>
        /// Used for the translation-only case, so the shader receives only the offset and no scale
        /// or matrix.
        /// </summary>
        protected override ShaderDescriptor OnCreateTranslationOnlyShader(
            RectInt32 inputRect,
            Vector2Double offset,
            bool softBorder)
        {
            if (!softBorder)
            {
                var shader = new TranslationOnlyHardBorderShader(InputRect, offset);
                return this.GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new TranslationOnlySoftBorderShader(InputRect, offset);
                return this.GetPixelShaderDescriptor(in shader);
            }
        }

        /// <summary>
        /// Used for the scale-only case, so the shader receives the per-axis scale and no offset.
        /// </summary>
        protected override ShaderDescriptor OnCreateScaleOnlyShader(
            RectInt32 inputRect,
            Vector2Double scale,
            bool softBorder)
        {
            if (!softBorder)
            {
                var shader = new ScaleOnlyHardBorderShader(InputRect, scale);
                return this.GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new ScaleOnlySoftBorderShader(InputRect, scale);
                return this.GetPixelShaderDescriptor(in shader);
            }
        }

        /// <summary>
        /// Used for the scale-plus-translation case, so both vectors go to the shader.
        /// </summary>
        protected override ShaderDescriptor OnCreateScaleTranslationOnlyShader(
            RectInt32 inputRect,
            Vector2Double scale,
            Vector2Double offset,
            bool softBorder)
        {
            if (!softBorder)
            {
                var shader = new ScaleTranslationOnlyHardBorderShader(InputRect, scale, offset);
                return this.GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new ScaleTranslationOnlySoftBorderShader(InputRect, scale, offset);
                return this.GetPixelShaderDescriptor(in shader);
            }
        }

        /// <summary>
        /// The general case passes the whole 3x2 matrix, which also covers rotation and skew.
        /// </summary>
        protected override ShaderDescriptor OnCreateMatrixShader(
            RectInt32 inputRect,
            Matrix3x2Double transformMatrix,
            bool softBorder)
        {
            if (!softBorder)
            {
                var shader = new MatrixHardBorderShader(InputRect, transformMatrix);
                return this.GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new MatrixSoftBorderShader(InputRect, transformMatrix);
                return this.GetPixelShaderDescriptor(in shader);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(index: 0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct TranslationOnlySoftBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Holds the input bounds that decide how samples near or past the edge of inputRect
            /// are read.
            /// </summary>
            private readonly BaseDrawTransform.SoftBorderConstants borderConstants;
            /// <summary>
            /// Converts a scene position into the input position to sample, using only the offset.
            /// </summary>
            private readonly BaseDrawTransform.TranslationOnlyConstants transformConstants;
            /// <summary>
            /// Produces the four sub-sample positions around a sample point and blends their
            /// colors.
            /// </summary>
            private readonly BaseDrawTransform.Multisample4xConstants multisample4xConstants;

            public TranslationOnlySoftBorderShader(RectInt32 inputRect, Vector2Double invOffset)
            {
                this.borderConstants = new BaseDrawTransform.SoftBorderConstants(inputRect);
                this.transformConstants = new BaseDrawTransform.TranslationOnlyConstants(invOffset);
                // The sub-sample spacing comes from Msaa4xUnitOffset and does not depend on the
                // transform.
                this.multisample4xConstants = new BaseDrawTransform.Multisample4xConstants(Msaa4xUnitOffset);
            }

            /// <summary>
            /// Runs once per output pixel, and D2DRequiresScenePosition is what makes
            /// GetScenePosition available here.
            /// </summary>
            public Float4 Execute()
            {
                var scenePos = D2D.GetScenePosition().XY;
                // The pixel is first mapped to one input position, and the four sub-sample
                // positions are then spread around that point.
                var samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                var samplePos1 = this.multisample4xConstants.GetSamplePos1(samplePos);
                var samplePos2 = this.multisample4xConstants.GetSamplePos2(samplePos);
                var samplePos3 = this.multisample4xConstants.GetSamplePos3(samplePos);
                var samplePos4 = this.multisample4xConstants.GetSamplePos4(samplePos);
                // Every sample is read through borderConstants, so sub-samples falling outside
                // inputRect follow the soft-border rule instead of reading the input directly.
                var sample1 = this.borderConstants.GetSample(samplePos1);
                var sample2 = this.borderConstants.GetSample(samplePos2);
                var sample3 = this.borderConstants.GetSample(samplePos3);
                var sample4 = this.borderConstants.GetSample(samplePos4);
                // The four colors are reduced to the single output color, with the weighting set
                // by Multisample4xConstants.
                var comb = this.multisample4xConstants.CombineSamples(
                    sample1, sample2, sample3, sample4);
                return comb;
            }
        }
    }
}
