/*
 * Maps each output pixel back into the single input image. The scene position goes through the
 * given per-axis scale and offset, then through the nearest-neighbor-up/linear-down step, and the
 * result is sampled with hard-border handling over the input rectangle. The constructor stores
 * these values as three constant groups, which Execute reads for every pixel.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearDownDrawTransform
    {
        // This shader is used when there are NO rotation or skew transforms involved, and
        // the scale transform requires the buffer to be upscaled
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ScaleTranslationOnlyHardBorderShader : ID2D1PixelShader
        {
            /// <summary>
            /// Shader fields form the constant buffer, so these three are set once per draw and
            /// shared by every pixel.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly ScaleTranslationOnlyConstants transformConstants;
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants;

            public ScaleTranslationOnlyHardBorderShader(
                RectInt32 inputRect,
                Vector2Double scaledUpInvScale, Vector2Double scaledUpInvOffset,
                Vector2Double scaleUp)
            {
                borderConstants = new(inputRect);

                transformConstants = new(
                    scaledUpInvScale, scaledUpInvOffset);

                linearDownConstants = new(scaleUp);
            }

            /// <summary>
            /// Each step consumes the previous result, so the order of transform, linear position,
            /// then border sample cannot change.
            /// </summary>
            public Float4 Execute()
            {
                var point = D2D.GetScenePosition().XY;
                var scaled = transformConstants.TransformSceneToSamplePosition(point);
                var linearSamplePos = linearDownConstants.GetLinearSamplePos(scaled);
                return borderConstants.GetSample(linearSamplePos);
            }
        }
    }
}
