/*
 * Sets up the draw transform for the nearest-neighbor-up, linear-multisample-4x-down mode. Its
 * constructor fixes a linear texture filter, and for translation-only cases it returns the shaders
 * from the linear 4x multisample transform.
 */
using PaintDotNet.Rendering;
using System.Numerics;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform : BaseDrawTransform
    {
        public NearestNeighborUpLinearMultisample4xDownDrawTransform(IDeviceEffectContext effectContext)
            : base(effectContext, 1.5)
        {
            Filter = TextureFilter.MinificationLinearMagnificationLinearMipLinear;
        }

        protected override ShaderDescriptor OnCreateTranslationOnlyShader(
            RectInt32 inputRect,
            Vector2Double offset,
            bool softBorder)
        {
            // The soft-border flag only picks which of the two shader types is built; both get the
            // same input rect and offset.
            if (softBorder)
            {
                LinearMultisample4xDrawTransform.TranslationOnlySoftBorderShader shader = new(inputRect, offset);
                return GetPixelShaderDescriptor(shader);
            }
            else
            {
                LinearMultisample4xDrawTransform.TranslationOnlyHardBorderShader shader = new(inputRect, offset);
                return GetPixelShaderDescriptor(shader);
            }
        }
    }
}
