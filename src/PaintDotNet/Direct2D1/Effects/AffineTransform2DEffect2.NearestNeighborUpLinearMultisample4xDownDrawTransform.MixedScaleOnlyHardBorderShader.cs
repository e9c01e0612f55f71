/*
 * Two Direct2D pixel shaders that resample their single input under a scale-only transform or a
 * scale-plus-translation transform. Each maps the output pixel's scene position into a scaled-up
 * sample space and derives four more positions from it. Each position goes through the linear-down
 * constants to get an input position, and the border constants read the input there. The five
 * samples are then merged. The first shader pairs hard-border constants with scale only, and the
 * second pairs soft-border constants with scale and offset. All constants are built once from the
 * constructor arguments, and Execute runs per output pixel.
 */
using System.Numerics;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
        : BaseDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MixedScaleOnlyHardBorderShader(
            RectInt32 inputRect,
            scoped in Matrix3x2 transform,
            Vector2Double scaledUpInvScale,
            Vector2Double scaleUp) : ID2D1PixelShader
        {
            /// <summary>
            /// Hard-border handling is built from the input rectangle alone, so samples are judged
            /// against these integer bounds.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants = new(inputRect);
            /// <summary>
            /// Scale only, with no offset term, so the origin of scene space maps to the origin of
            /// the scaled-up space.
            /// </summary>
            private readonly ScaleOnlyConstants transformConstants = new(scaledUpInvScale);
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants = new(scaleUp);
            /// <summary>
            /// Each component of the unit offset is multiplied by the matching inverse-scale
            /// component, so the sample spread follows the transform. With an inverse scale of
            /// (0.5, 2), x offsets halve and y offsets double.
            /// </summary>
            private readonly Multisample4xConstants multisample4xConstants = new((Vector2Double)Msaa4xUnitOffset * scaledUpInvScale);

            private Float4 GetSample(Float2 scaledUpPos)
            {
                // The scaled-up position is converted first, so the border constants only ever see
                // the converted position.
                return this.borderConstants.GetSample(this.linearDownConstants.GetLinearSamplePos(scaledUpPos));
            }

            public Float4 Execute()
            {
                // This read depends on the D2DRequiresScenePosition attribute on the struct.
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 scaledUpPos0 = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                // The four offset positions are all derived from scaledUpPos0, so it must be
                // computed before them.
                Float2 scaledUpPos1 = this.multisample4xConstants.GetSamplePos1(scaledUpPos0);
                Float2 scaledUpPos2 = this.multisample4xConstants.GetSamplePos2(scaledUpPos0);
                Float2 scaledUpPos3 = this.multisample4xConstants.GetSamplePos3(scaledUpPos0);
                Float2 scaledUpPos4 = this.multisample4xConstants.GetSamplePos4(scaledUpPos0);
                Float4 sample0 = this.GetSample(scaledUpPos0);
                Float4 sample1 = this.GetSample(scaledUpPos1);
                Float4 sample2 = this.GetSample(scaledUpPos2);
                Float4 sample3 = this.GetSample(scaledUpPos3);
                Float4 sample4 = this.GetSample(scaledUpPos4);
                // The centre sample is passed along with the four offset samples, giving five
                // inputs in total.
                return this.multisample4xConstants.CombineSamples(sample0, sample1, sample2, sample3, sample4);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MixedScaleTranslationOnlySoftBorderShader(
            RectInt32 inputRect,
            Vector2Double scaledUpInvScale,
            Vector2Double scaledUpInvOffset,
            Vector2Double scaleUp) : ID2D1PixelShader
        {
            /// <summary>
            /// Soft-border handling replaces the hard-border handling used by the scale-only
            /// shader.
            /// </summary>
            private readonly SoftBorderConstants borderConstants = new(inputRect);
            /// <summary>
            /// The inverse offset is applied together with the inverse scale, so this shader also
            /// handles translation.
            /// </summary>
            private readonly ScaleTranslationOnlyConstants transformConstants = new(scaledUpInvScale, scaledUpInvOffset);
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants = new(scaleUp);
            private readonly Multisample4xConstants multisample4xConstants = new((Vector2Double)Msaa4xUnitOffset * scaledUpInvScale);

            private Float4 GetSample(Float2 scaledUpPos)
            {
                return this.borderConstants.GetSample(this.linearDownConstants.GetLinearSamplePos(scaledUpPos));
            }

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                // The offset positions below are derived from this translated position.
                Float2 scaledUpPos0 = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                Float2 scaledUpPos1 = this.multisample4xConstants.GetSamplePos1(scaledUpPos0);
                Float2 scaledUpPos2 = this.multisample4xConstants.GetSamplePos2(scaledUpPos0);
                Float2 scaledUpPos3 = this.multisample4xConstants.GetSamplePos3(scaledUpPos0);
                Float2 scaledUpPos4 = this.multisample4xConstants.GetSamplePos4(scaledUpPos0);
                Float4 sample0 = this.GetSample(scaledUpPos0);
                Float4 sample1 = this.GetSample(scaledUpPos1);
                Float4 sample2 = this.GetSample(scaledUpPos2);
                Float4 sample3 = this.GetSample(scaledUpPos3);
                Float4 sample4 = this.GetSample(scaledUpPos4);
                // The merge is the same five-sample combination used by the scale-only shader.
                return this.multisample4xConstants.CombineSamples(sample0, sample1, sample2, sample3, sample4);
            }
        }
    }
}
