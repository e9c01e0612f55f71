/*
 * Draw transform that uses trilinear filtering and supplies shaders for three transform cases:
 * translation only, scale only, and scale plus translation. Each override picks the soft- or
 * hard-border version of the matching shader from the softBorder flag. It builds that shader from
 * InputRect and the given scale or offset, and returns its descriptor from
 * GetPixelShaderDescriptor.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class LinearMultisample16xDrawTransform
            : BaseDrawTransform
        {
            /// <summary>
            /// Passes 1.0 to the base constructor, which gives it its meaning. The filter is set to
            /// linear for minification, magnification and between mip levels.
            /// </summary>
            public LinearMultisample16xDrawTransform(IDeviceEffectContext effectContext)
                : base(effectContext, 1.0)
            {
                this.Filter = TextureFilter.MinMagMipLinear;
            }

            /// <summary>
            /// Each branch builds a different struct type, so the descriptor call is repeated in
            /// each branch instead of being shared after the if.
            /// </summary>
            protected override ShaderDescriptor OnCreateTranslationOnlyShader(RectInt32 inputRect, Vector2Double offset, bool softBorder)
            {
                if (softBorder)
                {
                    TranslationOnlySoftBorderShader shader = new(InputRect, offset);
                    return GetPixelShaderDescriptor(shader);
                }
                else
                {
                    TranslationOnlyHardBorderShader shader = new(InputRect, offset);
                    return GetPixelShaderDescriptor(shader);
                }
            }

            protected override ShaderDescriptor OnCreateScaleOnlyShader(RectInt32 inputRect, Vector2Double scale, bool softBorder)
            {
                if (softBorder)
                {
                    ScaleOnlySoftBorderShader shader = new(InputRect, scale);
                    return GetPixelShaderDescriptor(shader);
                }
                else
                {
                    ScaleOnlyHardBorderShader shader = new(InputRect, scale);
                    return GetPixelShaderDescriptor(shader);
                }
            }

            /// <summary>
            /// Scale and offset both go into a single shader, and only the softBorder flag chooses
            /// between the two shader types.
            /// </summary>
            protected override ShaderDescriptor OnCreateScaleTranslationOnlyShader(RectInt32 inputRect, Vector2Double scale, Vector2Double offset, bool softBorder)
            {
                if (softBorder)
                {
                    ScaleTranslationOnlySoftBorderShader shader = new(InputRect, scale, offset);
                    return GetPixelShaderDescriptor(shader);
                }
                else
                {
                    ScaleTranslationOnlyHardBorderShader shader = new(InputRect, scale, offset);
                    return GetPixelShaderDescriptor(shader);
                }
            }
        }
    }
}
