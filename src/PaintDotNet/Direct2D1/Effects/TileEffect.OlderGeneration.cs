/*
 * Exposes the tile effect's input and its rectangle at index 0, stored as a Vector4 of left, top,
 * right and bottom edges.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class TileEffect : Direct2DEffect<TileEffect.Props>
    {
        public TileEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Tile;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<Rendering.RectFloat> Rect => CreatePropertyAccessor(0, RectFloatAsVector4FloatPropertyConverter.Instance);
        }
    }
}
