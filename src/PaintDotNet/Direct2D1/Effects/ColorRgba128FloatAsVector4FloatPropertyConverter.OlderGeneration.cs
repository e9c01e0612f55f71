/*
 * Stores a ColorRgba128Float as a Vector4 effect property by reinterpreting its memory each way,
 * with no per-channel conversion. One shared instance is exposed.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ColorRgba128FloatAsVector4FloatPropertyConverter
        : EffectPropertyConverter<ColorRgba128Float>
    {
        public static EffectPropertyConverter<ColorRgba128Float> Instance => instance;

        private ColorRgba128FloatAsVector4FloatPropertyConverter()
            : base(PropertyType.Vector4)
        {
        }

        public override unsafe ColorRgba128Float GetValue(IProperties storage, int index)
        {
            Vector4Float vector4 = storage.GetValue<Vector4Float>(index, PropertyType.Vector4);
            // Unsafe.As treats the vector's sixteen bytes as the color. Each of the four floats
            // keeps its value and position in memory order.
            return Unsafe.As<Vector4Float, ColorRgba128Float>(ref vector4);
        }

        public override unsafe void SetValue(IProperties storage, int index, ColorRgba128Float value)
        {
            // Reverse direction. The ref is to the by-value parameter copy, so the caller's color
            // is not touched.
            Vector4Float vector4 = Unsafe.As<ColorRgba128Float, Vector4Float>(ref value);
            storage.SetValue(index, PropertyType.Vector4, vector4);
        }

        private static readonly ColorRgba128FloatAsVector4FloatPropertyConverter instance = new();
    }
}
