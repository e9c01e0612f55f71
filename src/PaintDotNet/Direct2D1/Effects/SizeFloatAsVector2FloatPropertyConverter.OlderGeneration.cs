/*
 * A single shared converter that stores a SizeFloat in a Vector2 property through the blit-value
 * base, with no conversion code of its own.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class SizeFloatAsVector2FloatPropertyConverter : BlitValuePropertyConverter<Rendering.SizeFloat>
    {
        public static EffectPropertyConverter<Rendering.SizeFloat> Instance => instance;
        private static readonly SizeFloatAsVector2FloatPropertyConverter instance = new();

        private SizeFloatAsVector2FloatPropertyConverter()
            : base(PropertyType.Vector2)
        {
        }
    }
}
