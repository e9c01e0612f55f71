/*
 * A shared converter for Vector4Float values in a Vector4 property. The blit-value base handles
 * the transfer, so this class only fixes the property type.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Vector4FloatPropertyConverter : BlitValuePropertyConverter<Rendering.Vector4Float>
    {
        public static EffectPropertyConverter<Rendering.Vector4Float> Instance => instance;
        private static readonly Vector4FloatPropertyConverter instance = new();

        private Vector4FloatPropertyConverter()
            : base(PropertyType.Vector4)
        {
        }
    }
}
