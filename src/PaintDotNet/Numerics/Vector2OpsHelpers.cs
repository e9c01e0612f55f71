using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics
{
    /// <summary>
    /// Operations written once over <see cref="IVector2Ops{TSelf, TVector2F64, TVector2I64}"/>, so
    /// that every vector width shares them.
    /// </summary>
    internal static class Vector2OpsHelpers
    {
        /// <summary>
        /// x raised to the power y, lane by lane, as exp(y * log(x)); any x to the power 0 is 1, and
        /// a negative x gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TVector2F64 Pow<TVector2Ops, TVector2F64, TVector2I64>(TVector2F64 x, TVector2F64 y)
            where TVector2Ops : IVector2Ops<TVector2Ops, TVector2F64, TVector2I64>
        {
            TVector2F64 result = TVector2Ops.Exp(TVector2Ops.Multiply(y, TVector2Ops.Log(x)));
            return TVector2Ops.ConditionalSelect(TVector2Ops.IsZero(y), TVector2Ops.OneF64, result);
        }
    }
}
