/*
 * A single shared marshaler that passes float values through the blit-value base, tagged as
 * PropertyType.Float.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class FloatPropertyMarshaler
        : BlitValuePropertyMarshaler<float>
    {
        private static readonly FloatPropertyMarshaler instance = new FloatPropertyMarshaler();

        public static FloatPropertyMarshaler Instance => instance;

        private FloatPropertyMarshaler()
            : base(PropertyType.Float)
        {
        }
    }
}
