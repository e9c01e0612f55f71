/*
 * Builds the pixel shaders for a draw transform that samples with linear filtering. For scaling,
 * it first multiplies the scale and offset by a factor taken from the transform matrix. Each
 * Create method picks a hard-border or soft-border shader from softBorder and returns that
 * shader's descriptor. Translation alone reuses the FilterDrawTransform shaders with no factor.
 * The scale paths use this class's own shaders, which also receive the factor and pass positions
 * through GetLinearSamplePos before sampling.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed unsafe partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearDownDrawTransform : BaseDrawTransform
    {
        public NearestNeighborUpLinearDownDrawTransform(IDeviceEffectContext effectContext)
            : base(effectContext, 1.0)
        {
            // Linear filtering is set once here for the transform, so it covers every shader
            // variant the methods below create.
            Filter = TextureFilter.MinMagMipLinear;
        }

        protected override ShaderDescriptor OnCreateTranslationOnlyShader(RectInt32 inputRect, Vector2Double offset, bool softBorder)
        {
            // These translation shaders take the offset unchanged, since with no scale there is
            // nothing for the scale-up factor to act on.
            if (!softBorder)
            {
                var shader = new FilterDrawTransform.TranslationOnlyHardBorderShader(InputRect, offset);
                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new FilterDrawTransform.TranslationOnlySoftBorderShader(InputRect, offset);
                return GetPixelShaderDescriptor(in shader);
            }
        }

        protected override ShaderDescriptor OnCreateScaleOnlyShader(RectInt32 inputRect, Vector2Double scale, bool softBorder)
        {
            // The factor comes from the whole TransformMatrix, not from the scale argument; it
            // multiplies the scale handed to the shader and is also passed on unchanged.
            var nnScaleUpFactor = GetNearestNeighborScaleUpFactor(TransformMatrix);

            if (!softBorder)
            {
                var shader = new NearestNeighborUpLinearDownDrawTransform.ScaleOnlyHardBorderShader(
                    InputRect,
                    scale * nnScaleUpFactor,
                    nnScaleUpFactor);

                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new NearestNeighborUpLinearDownDrawTransform.ScaleOnlySoftBorderShader(
                    InputRect,
                    scale * nnScaleUpFactor,
                    nnScaleUpFactor);

                return GetPixelShaderDescriptor(in shader);
            }
        }

        protected override ShaderDescriptor OnCreateScaleTranslationOnlyShader(RectInt32 inputRect, Vector2Double scale, Vector2Double offset, bool softBorder)
        {
            // Scale and offset are both multiplied by the same factor so they stay in the same
            // scaled-up space; the factor itself is passed as the last argument.
            var nnScaleUpFactor = GetNearestNeighborScaleUpFactor(TransformMatrix);

            if (!softBorder)
            {
                var shader = new NearestNeighborUpLinearDownDrawTransform.ScaleTranslationOnlyHardBorderShader(
                    InputRect,
                    scale * nnScaleUpFactor,
                    offset * nnScaleUpFactor,
                    nnScaleUpFactor);

                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new NearestNeighborUpLinearDownDrawTransform.ScaleTranslationOnlySoftBorderShader(
                    InputRect,
                    scale * nnScaleUpFactor,
                    offset * nnScaleUpFactor,
                    nnScaleUpFactor);

                return GetPixelShaderDescriptor(in shader);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct ScaleOnlySoftBorderShader : ID2D1PixelShader
        {
            private readonly SoftBorderConstants borderConstants;
            private readonly ScaleOnlyConstants transformConstants;
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants;

            /// <summary>
            /// The second argument is expected to be already multiplied by scaleUp, as
            /// OnCreateScaleOnlyShader does before calling this constructor.
            /// </summary>
            public ScaleOnlySoftBorderShader(RectInt32 inputRect, Vector2Double scaledUpInvScale, Vector2Double scaleUp)
            {
                this.borderConstants = new SoftBorderConstants(inputRect);
                this.transformConstants = new ScaleOnlyConstants(scaledUpInvScale);
                this.linearDownConstants = new NearestNeighborUpLinearDownConstants(scaleUp);
            }

            public float4 Execute()
            {
                var scenePos = D2D.GetScenePosition().XY;
                var samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);

                // The scene position is first mapped with the scaled-up values; GetLinearSamplePos
                // then uses the scaleUp factor to produce the position that is actually read, and
                // the soft-border constants do that read.
                var linearSamplePos = linearDownConstants.GetLinearSamplePos(samplePos);

                var color = borderConstants.GetSample(linearSamplePos);

                return color;
            }
        }
    }
}
