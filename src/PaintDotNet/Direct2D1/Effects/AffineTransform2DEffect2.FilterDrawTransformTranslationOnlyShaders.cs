/*
 * Supplies pixel shaders for the filter draw transform: one method picks a hard-border or
 * soft-border matrix shader, and two shaders handle pure translation. Each translation shader
 * reads the output pixel's scene position, moves it by the inverse offset to find the matching
 * point in the single complex input, and lets its border constants return the sample.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class FilterDrawTransform
    {
        /// <summary>
        /// Returns the hard-border shader's descriptor when softBorder is false, otherwise the
        /// soft-border one; both are built from the transform's InputRect and the given matrix.
        /// </summary>
        protected override BaseDrawTransform.ShaderDescriptor OnCreateMatrixShader(RectInt32 inputRect, Matrix3x2Double transformMatrix, bool softBorder)
        {
            if (!softBorder)
            {
                MatrixHardBorderShader hardShader = new(this.InputRect, transformMatrix);
                return this.GetPixelShaderDescriptor<MatrixHardBorderShader>(in hardShader);
            }

            MatrixSoftBorderShader softShader = new(this.InputRect, transformMatrix);
            return this.GetPixelShaderDescriptor<MatrixSoftBorderShader>(in softShader);
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct TranslationOnlySoftBorderShader(RectInt32 inputRect, Vector2Double invOffset)
            : ID2D1PixelShader
        {
            /// <summary>
            /// Unlike the hard-border shader, no filter is declared for input 0 here.
            /// </summary>
            private readonly BaseDrawTransform.SoftBorderConstants   borderConstants   = new(inputRect);
            private readonly BaseDrawTransform.TranslationOnlyConstants transformConstants = new(invOffset);

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                // The offset is already inverted, so output positions map back into input space.
                Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                return this.borderConstants.GetSample(samplePos);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct TranslationOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invOffset)
            : ID2D1PixelShader
        {
            /// <summary>
            /// With point filtering declared on input 0, samples come from single texels, and these
            /// border constants cover only the no-rotation case.
            /// </summary>
            private readonly BaseDrawTransform.HardBorderNoRotationConstants borderConstants = new(inputRect);
            private readonly BaseDrawTransform.TranslationOnlyConstants transformConstants = new(invOffset);

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                return this.borderConstants.GetSample(samplePos);
            }
        }
    }
}
