/*
 * Lets a ColorRgba128Float be stored in a property whose type is Vector4 by reinterpreting the
 * bytes of one struct as the other in both directions.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ColorRgba128FloatAsVector4FloatPropertyMarshaler
        : EffectPropertyMarshaler<ColorRgba128Float>
    {
        public static ColorRgba128FloatAsVector4FloatPropertyMarshaler Instance => instance;

        private ColorRgba128FloatAsVector4FloatPropertyMarshaler()
            : base(PropertyType.Vector4)
        {
        }

        public unsafe override ColorRgba128Float GetValue(IProperties storage, int index)
        {
            Vector4Float v4 = storage.GetValue<Vector4Float>(index, PropertyType.Vector4);
            // The pointer cast reads the vector's bytes as a color with no conversion, so this
            // depends on the two structs sharing size and field layout.
            return *(ColorRgba128Float*)&v4;
        }

        public unsafe override void SetValue(IProperties storage, int index, ColorRgba128Float value)
        {
            Vector4Float v4 = *(Vector4Float*)&value;
            // Same reinterpretation in reverse; the type tag is written as Vector4 directly rather
            // than taken from this.PropertyType, which is also Vector4.
            storage.SetValue(index, PropertyType.Vector4, v4);
        }

        private static readonly ColorRgba128FloatAsVector4FloatPropertyMarshaler instance = new ColorRgba128FloatAsVector4FloatPropertyMarshaler();
    }
}
