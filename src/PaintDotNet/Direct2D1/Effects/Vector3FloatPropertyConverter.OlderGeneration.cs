/*
 * A shared converter for Vector3Float values in a Vector3 property. The blit-value base handles
 * the transfer, so this class only fixes the property type.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Vector3FloatPropertyConverter : BlitValuePropertyConverter<Rendering.Vector3Float>
    {
        public static EffectPropertyConverter<Rendering.Vector3Float> Instance => instance;
        private static readonly Vector3FloatPropertyConverter instance = new();

        private Vector3FloatPropertyConverter()
            : base(PropertyType.Vector3)
        {
        }
    }
}
