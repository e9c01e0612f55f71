/*
 * Wraps the color matrix effect: one input, with the 5x4 matrix at property slot 0, the alpha mode
 * at slot 1 and the clamp flag at slot 2.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Transforms the color channels of an input image using a 5x4 matrix transform.
    /// </summary>
    /// <remarks>
    /// <see href="https://docs.microsoft.com/en-us/windows/win32/direct2d/colormatrix"/>
    /// </remarks>
    internal sealed class ColorMatrixEffect
        : Direct2DEffect<ColorMatrixEffect.Props>
    {
        public ColorMatrixEffect(
            IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.ColorMatrix;

            public EffectInputAccessor Input => CreateInputAccessor(0);
            /// <summary>
            /// The whole 5x4 matrix is one property value, read and written through
            /// Matrix5x4FloatPropertyConverter rather than as twenty separate floats.
            /// </summary>
            public EffectPropertyAccessor<Matrix5x4Float> ColorMatrix => CreatePropertyAccessor<Matrix5x4Float>(0, Matrix5x4FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<ColorMatrixAlphaMode> AlphaMode => CreateEnumPropertyAccessor<ColorMatrixAlphaMode>(1);
            public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor<bool>(2, BooleanPropertyConverter.Instance);
        }
    }
}
