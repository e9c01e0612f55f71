/*
 * A shared converter for Vector2Float values in a Vector2 property. The blit-value base handles
 * the transfer, so this class only fixes the property type.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Vector2FloatPropertyConverter : BlitValuePropertyConverter<Rendering.Vector2Float>
    {
        public static EffectPropertyConverter<Rendering.Vector2Float> Instance => instance;
        private static readonly Vector2FloatPropertyConverter instance = new();

        private Vector2FloatPropertyConverter()
            : base(PropertyType.Vector2)
        {
        }
    }
}
