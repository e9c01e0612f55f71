/*
 * Wraps the arithmetic composite effect. Props exposes a source at input 0 and a destination at
 * input 1, plus the coefficient vector and the clamp flag at property slots 0 and 1.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Combines a source and a destination image using weighted coefficients.
    /// </summary>
    /// <remarks>
    /// <see href="https://docs.microsoft.com/en-us/windows/win32/direct2d/arithmeticcomposite"/>
    /// </remarks>
    internal sealed class ArithmeticCompositeEffect
        : Direct2DEffect<ArithmeticCompositeEffect.Props>
    {
        public ArithmeticCompositeEffect(
            IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.ArithmeticComposite;

            public EffectInputAccessor Source => CreateInputAccessor(0);
            public EffectInputAccessor Destination => CreateInputAccessor(1);
            /// <summary>
            /// All four weights travel as a single Vector4Float property, converted as one value
            /// rather than as four separate float properties.
            /// </summary>
            public EffectPropertyAccessor<Vector4Float> Coefficients => CreatePropertyAccessor<Vector4Float>(0, Vector4FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor<bool>(1, BooleanPropertyConverter.Instance);
        }
    }
}
