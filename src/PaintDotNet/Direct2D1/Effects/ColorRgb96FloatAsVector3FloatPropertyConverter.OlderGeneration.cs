/*
 * Stores a ColorRgb96Float as a Vector3 effect property by reinterpreting its memory each way,
 * with no per-channel conversion. One shared instance is exposed.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ColorRgb96FloatAsVector3FloatPropertyConverter
        : EffectPropertyConverter<ColorRgb96Float>
    {
        public static EffectPropertyConverter<ColorRgb96Float> Instance => instance;

        private ColorRgb96FloatAsVector3FloatPropertyConverter()
            : base(PropertyType.Vector3)
        {
        }

        public override unsafe ColorRgb96Float GetValue(IProperties storage, int index)
        {
            Vector3Float vector3 = storage.GetValue<Vector3Float>(index, PropertyType.Vector3);
            // Unsafe.As reads the same twelve bytes as the color type. The three float channels
            // map in memory order onto the vector's three components, unchanged.
            return Unsafe.As<Vector3Float, ColorRgb96Float>(ref vector3);
        }

        public override unsafe void SetValue(IProperties storage, int index, ColorRgb96Float value)
        {
            // Reverse direction. The ref points at the local by-value parameter, so the caller's
            // color is untouched.
            Vector3Float vector3 = Unsafe.As<ColorRgb96Float, Vector3Float>(ref value);
            storage.SetValue(index, PropertyType.Vector3, vector3);
        }

        private static readonly ColorRgb96FloatAsVector3FloatPropertyConverter instance = new();
    }
}
