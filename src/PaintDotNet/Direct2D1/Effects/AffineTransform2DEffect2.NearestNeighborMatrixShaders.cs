/*
 * Maps each output pixel back to the input through an inverse affine matrix and samples it with
 * the chosen border handling. The filter transform's soft-border shader samples the
 * inverse-transformed scene position directly. The nearest-neighbour-up transforms instead fold a
 * per-axis scale-up factor into the inverse matrix, so positions land in scaled-up space. Each of
 * their shaders turns those positions back into input sample positions through its linear-down
 * constants before sampling. The multisample variant takes one centre tap and four offset taps and
 * lets its multisample constants combine them.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class FilterDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct MatrixSoftBorderShader
        {
            /// <summary>
            /// Built from the input rectangle; GetSample applies the soft-border rule against it in
            /// Execute.
            /// </summary>
            private readonly SoftBorderConstants borderConstants;
            private readonly MatrixConstants transformConstants;

            public MatrixSoftBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
            {
                this.borderConstants = new(inputRect);
                this.transformConstants = new(invTransformMatrix);
            }

            public Float4 Execute()
            {
                // Execute takes no per-pixel argument: the scene position comes from Direct2D
                // (enabled by D2DRequiresScenePosition), is carried into input space by the
                // inverse matrix, and is then sampled through the border constants.
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                return borderConstants.GetSample(samplePos);
            }
        }
    }

    internal sealed partial class NearestNeighborUpLinearDownDrawTransform
    {
        protected override ShaderDescriptor OnCreateMatrixShader(RectInt32 inputRect, Matrix3x2Double transformMatrix, bool softBorder)
        {
            // The factor comes from the TransformMatrix property; it is folded into the matrix
            // below and also handed to the shader.
            var nnScaleUpFactor = GetNearestNeighborScaleUpFactor(TransformMatrix);

            // The inverse matrix is followed by the scale-up, so one transform carries scene
            // positions into scaled-up sample space, as the scale and offset are multiplied in the
            // other cases.
            Matrix3x2Double scaledUpInvTransformMatrix = transformMatrix * Matrix3x2Double.Scaling(nnScaleUpFactor.X, nnScaleUpFactor.Y);

            // softBorder only picks the shader type; both branches pass the same rectangle,
            // combined matrix and factor, and return the descriptor built from that shader's
            // constants.
            if (!softBorder)
            {
                var shader = new MatrixHardBorderShader(InputRect, scaledUpInvTransformMatrix, nnScaleUpFactor);
                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new MatrixSoftBorderShader(InputRect, scaledUpInvTransformMatrix, nnScaleUpFactor);
                return GetPixelShaderDescriptor(in shader);
            }
        }
    }

    internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
    {
        protected override ShaderDescriptor OnCreateMatrixShader(RectInt32 inputRect, Matrix3x2Double transformMatrix, bool softBorder)
        {
            var nnScaleUpFactor = GetNearestNeighborScaleUpFactor(TransformMatrix);
            // As in the class above, the inverse matrix is applied first and the scale second:
            // with a factor of (2, 2), a scene position that the inverse matrix sends to (10, 3)
            // comes out at (20, 6).
            Matrix3x2Double scaledUpInvTransformMatrix = transformMatrix * Matrix3x2Double.Scaling(nnScaleUpFactor.X, nnScaleUpFactor.Y);

            if (!softBorder)
            {
                var shader = new MatrixHardBorderShader(InputRect, scaledUpInvTransformMatrix, nnScaleUpFactor);
                return GetPixelShaderDescriptor(in shader);
            }
            else
            {
                var shader = new MatrixSoftBorderShader(InputRect, scaledUpInvTransformMatrix, nnScaleUpFactor);
                return GetPixelShaderDescriptor(in shader);
            }
        }

        internal readonly partial struct MatrixSoftBorderShader
        {
            /// <summary>
            /// The scale-up factor feeds the linear-down constants, which GetSample uses to turn
            /// scaled-up positions into input sample positions.
            /// </summary>
            public MatrixSoftBorderShader(RectInt32 inputRect, Matrix3x2Double scaledUpInvTransformMatrix, Vector2Double scaleUp)
            {
                this.borderConstants = new(inputRect);
                this.transformConstants = new(scaledUpInvTransformMatrix);
                this.linearDownConstants = new(scaleUp);
                // The four taps are spaced in scaled-up units, so the unit offset goes through the
                // matrix's scale and rotation (not its offset).
                this.multisample4xConstants = new(scaledUpInvTransformMatrix.Transform((Vector2Double)Msaa4xUnitOffset));
            }

            /// <summary>
            /// Every tap goes through here, so all five are converted out of scaled-up space and
            /// border-handled the same way.
            /// </summary>
            private Float4 GetSample(Float2 scaledUpPos)
            {
                return borderConstants.GetSample(linearDownConstants.GetLinearSamplePos(scaledUpPos));
            }

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 scaledUpPos = transformConstants.TransformSceneToSamplePosition(scenePos);
                Float2 scaledUpPos1 = multisample4xConstants.GetSamplePos1(scaledUpPos);
                Float2 scaledUpPos2 = multisample4xConstants.GetSamplePos2(scaledUpPos);
                Float2 scaledUpPos3 = multisample4xConstants.GetSamplePos3(scaledUpPos);
                Float2 scaledUpPos4 = multisample4xConstants.GetSamplePos4(scaledUpPos);
                // The centre position is sampled as well, and CombineSamples receives it ahead of
                // the four offset taps; how the five are weighted is decided by the multisample
                // constants.
                Float4 linearSample = GetSample(scaledUpPos);
                Float4 sample1 = GetSample(scaledUpPos1);
                Float4 sample2 = GetSample(scaledUpPos2);
                Float4 sample3 = GetSample(scaledUpPos3);
                Float4 sample4 = GetSample(scaledUpPos4);
                return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }
        }

        internal readonly partial struct MatrixHardBorderShader
        {
            /// <summary>
            /// Makes the same four assignments as the soft-border constructor; only the shader
            /// type, and with it the border handling, differs.
            /// </summary>
            public MatrixHardBorderShader(RectInt32 inputRect, Matrix3x2Double scaledUpInvTransformMatrix, Vector2Double scaleUp)
            {
                this.borderConstants = new(inputRect);
                this.transformConstants = new(scaledUpInvTransformMatrix);
                this.linearDownConstants = new(scaleUp);
                this.multisample4xConstants = new(scaledUpInvTransformMatrix.Transform((Vector2Double)Msaa4xUnitOffset));
            }
        }
    }
}
