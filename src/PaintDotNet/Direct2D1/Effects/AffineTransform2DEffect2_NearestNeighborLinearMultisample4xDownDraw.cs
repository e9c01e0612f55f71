/*
 * Picks the pixel shader used when the affine transform is a pure scale or a scale plus
 * translation, based on a per-axis nearest-neighbor scale-up factor read from the transform
 * matrix. Both overrides use the same three-way split. A factor of exactly 1 on both axes falls
 * back to the plain linear 4x multisample shaders, with the caller's scale and offset unchanged.
 * Any other factor below 2 on either axis uses the Mixed shaders, and a factor of at least 2 on
 * both axes uses this class's own nearest-neighbor-up shaders; in those two cases scale and offset
 * are first multiplied by the factor, and the factor itself is passed along. The softBorder flag
 * then picks the soft- or hard-border variant, and GetPixelShaderDescriptor turns the chosen
 * struct into the returned descriptor.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
            : BaseDrawTransform
        {
            /// <summary>
            /// Scale-only path: no offset reaches the shader, so each sample position follows only
            /// from the scene position and the scale.
            /// </summary>
            protected override ShaderDescriptor OnCreateScaleOnlyShader(
                RectInt32 inputRect,
                Vector2Double scale,
                bool softBorder)
            {
                Matrix3x2Double transformMatrix = TransformMatrix;
                // The factor is recomputed from the current TransformMatrix on every call, so
                // changing the matrix between calls can change which shader family is chosen.
                Vector2Double nearestNeighborScaleUpFactor = GetNearestNeighborScaleUpFactor(in transformMatrix);

                // Either axis below 2 lands here; for example, factor (3, 1) has Y < 2, so it
                // takes this branch even though X alone would qualify for the nearest-neighbor-up
                // shaders.
                if ((nearestNeighborScaleUpFactor.X < 2.0) || (nearestNeighborScaleUpFactor.Y < 2.0))
                {
                    // Exact equality with 1.0 on both axes means no scale-up at all, so the
                    // shaders from LinearMultisample4xDrawTransform are reused and the factor is
                    // not applied.
                    if (nearestNeighborScaleUpFactor.X == 1.0 && nearestNeighborScaleUpFactor.Y == 1.0)
                    {
                        if (!softBorder)
                        {
                            var hardBorderPixelShader = new LinearMultisample4xDrawTransform.ScaleOnlyHardBorderShader(
                                InputRect,
                                scale);

                            return GetPixelShaderDescriptor(in hardBorderPixelShader);
                        }
                        else
                        {
                            var softBorderPixelShader = new LinearMultisample4xDrawTransform.ScaleOnlySoftBorderShader(
                                InputRect,
                                scale);

                            return GetPixelShaderDescriptor(in softBorderPixelShader);
                        }
                    }
                    else
                    {
                        // Mixed case: at least one axis is below 2, but not both are exactly 1,
                        // for example factor (1, 4) or (3, 1).
                        if (!softBorder)
                        {
                            // The scale is multiplied by the factor before it reaches the shader;
                            // with factor (1, 4) and scale (0.25, 0.25) the shader receives (0.25,
                            // 1.0) together with the factor.
                            var hardBorderPixelShader = new MixedScaleOnlyHardBorderShader(
                                InputRect,
                                scale * nearestNeighborScaleUpFactor,
                                nearestNeighborScaleUpFactor);

                            return GetPixelShaderDescriptor(in hardBorderPixelShader);
                        }
                        else
                        {
                            var softBorderPixelShader = new MixedScaleOnlySoftBorderShader(
                                InputRect,
                                scale * nearestNeighborScaleUpFactor,
                                nearestNeighborScaleUpFactor);

                            return GetPixelShaderDescriptor(in softBorderPixelShader);
                        }
                    }
                }
                else
                {
                    // Both factors are at least 2, so the nearest-neighbor-up shaders defined in
                    // this class are used.
                    if (!softBorder)
                    {
                        // With factor (2, 3) and scale (0.25, 0.25), the shader is built with
                        // (0.5, 0.75) and the factor (2, 3).
                        var hardBorderPixelShader = new ScaleOnlyHardBorderShader(
                            InputRect,
                            scale * nearestNeighborScaleUpFactor,
                            nearestNeighborScaleUpFactor);

                        return GetPixelShaderDescriptor(in hardBorderPixelShader);
                    }
                    else
                    {
                        var softBorderPixelShader = new ScaleOnlySoftBorderShader(
                            InputRect,
                            scale * nearestNeighborScaleUpFactor,
                            nearestNeighborScaleUpFactor);

                        return GetPixelShaderDescriptor(in softBorderPixelShader);
                    }
                }
            }

            /// <summary>
            /// Same three-way selection as the scale-only path; the offset is also scaled whenever
            /// the factor is applied.
            /// </summary>
            protected override ShaderDescriptor OnCreateScaleTranslationOnlyShader(
                RectInt32 inputRect,
                Vector2Double scale,
                Vector2Double offset,
                bool softBorder)
            {
                Matrix3x2Double transformMatrix = TransformMatrix;
                Vector2Double nearestNeighborScaleUpFactor = GetNearestNeighborScaleUpFactor(in transformMatrix);

                if ((nearestNeighborScaleUpFactor.X < 2.0) || (nearestNeighborScaleUpFactor.Y < 2.0))
                {
                    // Factor exactly (1, 1): scale and offset go unchanged to the plain linear
                    // multisample shaders.
                    if (nearestNeighborScaleUpFactor.X == 1.0 && nearestNeighborScaleUpFactor.Y == 1.0)
                    {
                        if (!softBorder)
                        {
                            var hardBorderPixelShader = new LinearMultisample4xDrawTransform.ScaleTranslationOnlyHardBorderShader(
                                InputRect,
                                scale,
                                offset);

                            return GetPixelShaderDescriptor(in hardBorderPixelShader);
                        }
                        else
                        {
                            var softBorderPixelShader = new LinearMultisample4xDrawTransform.ScaleTranslationOnlySoftBorderShader(
                                InputRect,
                                scale,
                                offset);

                            return GetPixelShaderDescriptor(in softBorderPixelShader);
                        }
                    }
                    else
                    {
                        if (!softBorder)
                        {
                            // The offset is multiplied by the factor as well, which keeps it in
                            // the same scaled-up space as the scale; with factor (1, 4), an offset
                            // of (10, 10) becomes (10, 40).
                            var hardBorderPixelShader = new MixedScaleTranslationOnlyHardBorderShader(
                                InputRect,
                                scale * nearestNeighborScaleUpFactor,
                                offset * nearestNeighborScaleUpFactor,
                                nearestNeighborScaleUpFactor);

                            return GetPixelShaderDescriptor(in hardBorderPixelShader);
                        }
                        else
                        {
                            var softBorderPixelShader = new MixedScaleTranslationOnlySoftBorderShader(
                                InputRect,
                                scale * nearestNeighborScaleUpFactor,
                                offset * nearestNeighborScaleUpFactor,
                                nearestNeighborScaleUpFactor);

                            return GetPixelShaderDescriptor(in softBorderPixelShader);
                        }
                    }
                }
                else
                {
                    if (!softBorder)
                    {
                        // Both factors at least 2: the nearest-neighbor-up shaders receive scale
                        // and offset, both multiplied by the factor, plus the factor itself.
                        var hardBorderPixelShader = new ScaleTranslationOnlyHardBorderShader(
                            InputRect,
                            scale * nearestNeighborScaleUpFactor,
                            offset * nearestNeighborScaleUpFactor,
                            nearestNeighborScaleUpFactor);

                        return GetPixelShaderDescriptor(in hardBorderPixelShader);
                    }
                    else
                    {
                        var softBorderPixelShader = new ScaleTranslationOnlySoftBorderShader(
                            InputRect,
                            scale * nearestNeighborScaleUpFactor,
                            offset * nearestNeighborScaleUpFactor,
                            nearestNeighborScaleUpFactor);

                        return GetPixelShaderDescriptor(in softBorderPixelShader);
                    }
                }
            }
        }
    }
}
