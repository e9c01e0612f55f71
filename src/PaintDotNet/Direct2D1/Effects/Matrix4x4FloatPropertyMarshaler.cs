/*
 * Singleton marshaler that copies a Matrix4x4Float to and from storage as a raw value tagged
 * PropertyType.Matrix4x4Float, with all reading and writing inherited from the blit base.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Matrix4x4FloatPropertyMarshaler
        : BlitValuePropertyMarshaler<Matrix4x4Float>
    {
        public static Matrix4x4FloatPropertyMarshaler Instance => instance;
        private Matrix4x4FloatPropertyMarshaler()
            : base(PropertyType.Matrix4x4Float)
        {
        }

        private static readonly Matrix4x4FloatPropertyMarshaler instance = new Matrix4x4FloatPropertyMarshaler();
    }
}
