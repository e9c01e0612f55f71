/*
 * Describes the opacity metadata effect, whose only property is the rectangle of the input that is
 * marked opaque.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class OpacityMetadataEffect
    : Direct2DEffect<OpacityMetadataEffect.Props>
{
    public OpacityMetadataEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.OpacityMetadata;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// A RectFloat to callers, stored as a Vector4Float through
        /// RectFloatAsVector4FloatPropertyConverter.
        /// </summary>
        public EffectPropertyAccessor<RectFloat> InputOpaqueRect => CreatePropertyAccessor<RectFloat>(
            0,
            RectFloatAsVector4FloatPropertyConverter.Instance);
    }
}
