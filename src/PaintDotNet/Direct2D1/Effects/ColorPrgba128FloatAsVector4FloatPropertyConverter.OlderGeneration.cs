/*
 * Stores a ColorPrgba128Float as a Vector4 effect property by reinterpreting its memory in both
 * directions, with no per-channel copy or arithmetic. One shared instance is exposed.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ColorPrgba128FloatAsVector4FloatPropertyConverter
        : EffectPropertyConverter<ColorPrgba128Float>
    {
        public static EffectPropertyConverter<ColorPrgba128Float> Instance => instance;

        private ColorPrgba128FloatAsVector4FloatPropertyConverter()
            : base(PropertyType.Vector4)
        {
        }

        public override unsafe ColorPrgba128Float GetValue(IProperties storage, int index)
        {
            Vector4Float vector4 = storage.GetValue<Vector4Float>(index, PropertyType.Vector4);
            // Unsafe.As views the same bytes as the other type. The four float channels therefore
            // map one-to-one onto the vector's components in memory order, and no value is
            // changed.
            return Unsafe.As<Vector4Float, ColorPrgba128Float>(ref vector4);
        }

        public override unsafe void SetValue(IProperties storage, int index, ColorPrgba128Float value)
        {
            // The reverse reinterpretation. Because value is a by-value parameter, taking a ref to
            // it cannot affect the caller's copy.
            Vector4Float vector4 = Unsafe.As<ColorPrgba128Float, Vector4Float>(ref value);
            storage.SetValue(index, PropertyType.Vector4, vector4);
        }

        private static readonly ColorPrgba128FloatAsVector4FloatPropertyConverter instance = new();
    }
}
