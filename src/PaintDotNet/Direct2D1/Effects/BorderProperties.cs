/*
 * Gives typed accessors for the border effect's edge modes, one per axis, at property index 0 for
 * X and 1 for Y, both through the enum marshaler.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class BorderProperties
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.Border;

        public EffectPropertyAccessor<BorderEdgeMode> EdgeModeX => CreatePropertyAccessor< BorderEdgeMode>(0, EnumPropertyMarshaler< BorderEdgeMode>.Instance);

        public EffectPropertyAccessor< BorderEdgeMode> EdgeModeY => CreatePropertyAccessor< BorderEdgeMode>(1, EnumPropertyMarshaler< BorderEdgeMode>.Instance);
    }
}
