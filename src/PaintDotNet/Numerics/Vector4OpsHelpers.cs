using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// Operations written once over <see cref="IVector4Ops{TSelf, TVector4F32, TVector4I32}"/>, so
    /// that every vector width shares them. Pixels are (x, y, z, w) with w the alpha.
    /// </summary>
    internal static class Vector4OpsHelpers
    {
        /// <summary>
        /// Premultiplies: x, y and z are multiplied by w, and w is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TVector4F32 ConvertXyzwToPxyzw<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 xyzw)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
        {
            TVector4F32 w = TVector4Ops.BroadcastWToAll(xyzw);
            TVector4F32 product = TVector4Ops.Multiply(xyzw, w);
            return TVector4Ops.ConditionalSelect(TVector4Ops.Create(0, 0, 0, -1), xyzw, product);
        }

        /// <summary>
        /// Un-premultiplies: x, y and z are divided by w, and w is kept. Where w is zero the colour
        /// is gone, and x, y and z become zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TVector4F32 ConvertPxyzwToXyzw<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 pxyzw)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
        {
            TVector4F32 w = TVector4Ops.BroadcastWToAll(pxyzw);
            TVector4F32 quotient = TVector4Ops.Divide(pxyzw, w);
            TVector4F32 colour = TVector4Ops.ConditionalSelect(TVector4Ops.IsZero(w), TVector4Ops.ZeroF32, quotient);
            return TVector4Ops.ConditionalSelect(TVector4Ops.Create(0, 0, 0, -1), pxyzw, colour);
        }

        /// <summary>
        /// x raised to the power y, lane by lane, as exp(y * log(x)); any x to the power 0 is 1, and
        /// a negative x gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TVector4F32 Pow<TVector4Ops, TVector4F32, TVector4I32>(TVector4F32 x, TVector4F32 y)
            where TVector4Ops : IVector4Ops<TVector4Ops, TVector4F32, TVector4I32>
        {
            TVector4F32 result = TVector4Ops.Exp(TVector4Ops.Multiply(y, TVector4Ops.Log(x)));
            return TVector4Ops.ConditionalSelect(TVector4Ops.IsZero(y), TVector4Ops.OneF32, result);
        }
    }
}
