using System.Numerics;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

// Members of the nearest-neighbour-up shaders that no built fragment holds. Their other fragments
// (AffineTransform2DEffect2.20.cs, NearestNeighborUpLinearDownDrawTransform.ScaleTranslationOnlyHardBorderShader.cs,
// AffineTransform2DEffect2.24.cs) also repeat an Execute or a constructor that a built fragment holds, so they
// are left out; the members here are theirs.
internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearDownDrawTransform
    {
        // Its Execute stands in NearestNeighborUpLinearDownDrawTransform.ScaleOnlyHardBorderShader.cs.
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ScaleOnlyHardBorderShader
        {
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly ScaleOnlyConstants transformConstants;
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants;

            public ScaleOnlyHardBorderShader(RectInt32 inputRect, Vector2Double scaledUpInvScale, Vector2Double scaleUp)
            {
                // Scale without rotation, so the border test needs no rotation either.
                this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                this.transformConstants = new ScaleOnlyConstants(scaledUpInvScale);
                this.linearDownConstants = new NearestNeighborUpLinearDownConstants(scaleUp);
            }
        }

        // Its Execute stands in Effect.AffineTransform2D2.cs.
        internal readonly partial struct ScaleTranslationOnlyHardBorderShader
        {
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly ScaleTranslationOnlyConstants transformConstants;
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants;

            public ScaleTranslationOnlyHardBorderShader(
                RectInt32 inputRect,
                Vector2Double scaledUpInvScale,
                Vector2Double scaledUpInvOffset,
                Vector2Double scaleUp)
            {
                this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                this.transformConstants = new ScaleTranslationOnlyConstants(scaledUpInvScale, scaledUpInvOffset);
                this.linearDownConstants = new NearestNeighborUpLinearDownConstants(scaleUp);
            }
        }
    }

    internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
    {
        internal readonly partial struct MixedScaleOnlyHardBorderShader
        {
            /// <summary>
            /// The form its caller uses (AffineTransform2DEffect2_NearestNeighborLinearMultisample4xDownDraw.cs); the
            /// primary constructor's transform parameter sets nothing, so none is needed here.
            /// </summary>
            public MixedScaleOnlyHardBorderShader(RectInt32 inputRect, Vector2Double scaledUpInvScale, Vector2Double scaleUp)
                : this(inputRect, Matrix3x2.Identity, scaledUpInvScale, scaleUp)
            {
            }
        }
    }
}
