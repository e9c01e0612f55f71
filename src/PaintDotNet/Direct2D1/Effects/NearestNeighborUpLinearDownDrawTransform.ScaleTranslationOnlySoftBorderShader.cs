/*
 * Produces each output pixel by carrying its scene position back into the one input. A per-axis
 * scale and offset give a sample position, and the nearest-neighbor-up/linear-down constants turn
 * that into the position to read. SoftBorderConstants then samples the input rectangle there, and
 * that border type is all that separates this shader from its hard-border twin.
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
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct ScaleTranslationOnlySoftBorderShader : ID2D1PixelShader
        {
            private readonly SoftBorderConstants borderConstants;
            private readonly ScaleTranslationOnlyConstants transformConstants;
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants;

            public ScaleTranslationOnlySoftBorderShader(
                RectInt32 inputRect,
                Vector2Double scaledUpInvScale, Vector2Double scaledUpInvOffset,
                Vector2Double scaleUp)
            {
                // The input rectangle sets the region the border logic samples against, while the
                // scale values are split between the transform and linear-down groups.
                borderConstants = new(inputRect);

                transformConstants = new(
                    scaledUpInvScale, scaledUpInvOffset);

                linearDownConstants = new(scaleUp);
            }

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
