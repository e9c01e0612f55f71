/*
 * Handles effect properties holding a 4x4 float matrix, declared to the effect as Matrix4X4. A
 * single shared instance, reached through Instance, is the only one created.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Matrix4x4FloatPropertyConverter
        : BlitValuePropertyConverter<Matrix4x4Float>
    {
        private static readonly Matrix4x4FloatPropertyConverter instance = new Matrix4x4FloatPropertyConverter();
        public static EffectPropertyConverter<Matrix4x4Float> Instance => instance;

        /// <summary>
        /// The Matrix4X4 tag supplied to the base must agree with the type the effect declares for
        /// the property.
        /// </summary>
        private Matrix4x4FloatPropertyConverter()
            : base(DeviceEffectPropertyType.Matrix4X4)
        {
        }
    }
}
