/*
 * Handles effect properties holding a 3x2 float matrix, declared to the effect as Matrix3X2. A
 * single shared instance, reached through Instance, is the only one created.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Matrix3x2FloatPropertyConverter
        : BlitValuePropertyConverter<Matrix3x2Float>
    {
        private static readonly Matrix3x2FloatPropertyConverter instance = new Matrix3x2FloatPropertyConverter();
        public static EffectPropertyConverter<Matrix3x2Float> Instance => instance;

        /// <summary>
        /// The Matrix3X2 tag supplied to the base must agree with the type the effect declares for
        /// the property.
        /// </summary>
        private Matrix3x2FloatPropertyConverter()
            : base(DeviceEffectPropertyType.Matrix3X2)
        {
        }
    }
}
