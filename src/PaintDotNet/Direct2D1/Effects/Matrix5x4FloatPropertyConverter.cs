/*
 * Handles effect properties holding a 5x4 float matrix, declared to the effect as Matrix5X4. A
 * single shared instance, reached through Instance, is the only one created.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Matrix5x4FloatPropertyConverter
        : BlitValuePropertyConverter<Matrix5x4Float>
    {
        private static readonly Matrix5x4FloatPropertyConverter instance = new Matrix5x4FloatPropertyConverter();
        public static EffectPropertyConverter<Matrix5x4Float> Instance => instance;

        /// <summary>
        /// The Matrix5X4 tag supplied to the base must agree with the type the effect declares for
        /// the property.
        /// </summary>
        private Matrix5x4FloatPropertyConverter()
            : base(DeviceEffectPropertyType.Matrix5X4)
        {
        }
    }
}
