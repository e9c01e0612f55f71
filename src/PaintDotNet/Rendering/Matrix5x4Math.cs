/*
 * Supplies generic math for 5x4 matrices whose elements are IEEE floating-point values, reached
 * directly or through the IMatrix5x4Math interface. Create builds a matrix from twenty values
 * given in row-major order. Equality and hashing read the same twenty elements in that order, and
 * the by-value overloads forward to the by-ref ones. The explicit interface members at the end
 * route interface calls to the struct's own methods.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Provides math operations for 5x4 matrices with a generic <see cref="IFloatingPointIeee754{TSelf}"/>.
    /// </summary>
    /// <typeparam name="T">The floating-point type of the elements within a <typeparamref name="TMatrix"/>.</typeparam>
    /// <typeparam name="TMatrix">The <see cref="IMatrix5x4{T}"/> type that contains elements of type <typeparamref name="T"/>.</typeparam>
    internal readonly partial struct Matrix5x4Math<T, TMatrix> : IMatrix5x4Math<T, TMatrix>
        where T : unmanaged, IFloatingPointIeee754<T>
        where TMatrix : unmanaged, IMatrix5x4<T>
    {
        #region Impl
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TMatrix Create(T m11, T m12, T m13, T m14,
                              T m21, T m22, T m23, T m24,
                              T m31, T m32, T m33, T m34,
                              T m41, T m42, T m43, T m44,
                              T m51, T m52, T m53, T m54)
        {
            // Starts from default so the local is fully assigned before each element is written
            // through the TMatrix setters; all twenty elements are then overwritten.
            TMatrix m = default;
            m.M11 = m11;
            m.M12 = m12;
            m.M13 = m13;
            m.M14 = m14;
            m.M21 = m21;
            m.M22 = m22;
            m.M23 = m23;
            m.M24 = m24;
            m.M31 = m31;
            m.M32 = m32;
            m.M33 = m33;
            m.M34 = m34;
            m.M41 = m41;
            m.M42 = m42;
            m.M43 = m43;
            m.M44 = m44;
            m.M51 = m51;
            m.M52 = m52;
            m.M53 = m53;
            m.M54 = m54;
            return m;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TMatrix CreateZero()
        {
            // For an unmanaged struct, new() yields the default value, so every element is zero.
            return new();
        }
        #endregion

        #region EqualityComparer<TMatrix>
        /// <summary>
        /// The by-value overload passes its copies by reference, so both overloads share one
        /// comparison.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(TMatrix a, TMatrix b) => EqualsByRef(in a, in b);

        /// <summary>
        /// Compares with T.Equals rather than ==. For the built-in float and double, Equals counts
        /// NaN as equal to NaN, so a matrix holding NaN still equals itself. The chain stops at the
        /// first element that differs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool EqualsByRef(in TMatrix a, in TMatrix b) =>
               a.M11.Equals(b.M11)
            && a.M12.Equals(b.M12)
            && a.M13.Equals(b.M13)
            && a.M14.Equals(b.M14)
            && a.M21.Equals(b.M21)
            && a.M22.Equals(b.M22)
            && a.M23.Equals(b.M23)
            && a.M24.Equals(b.M24)
            && a.M31.Equals(b.M31)
            && a.M32.Equals(b.M32)
            && a.M33.Equals(b.M33)
            && a.M34.Equals(b.M34)
            && a.M41.Equals(b.M41)
            && a.M42.Equals(b.M42)
            && a.M43.Equals(b.M43)
            && a.M44.Equals(b.M44)
            && a.M51.Equals(b.M51)
            && a.M52.Equals(b.M52)
            && a.M53.Equals(b.M53)
            && a.M54.Equals(b.M54);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetHashCode(TMatrix m) => GetHashCodeByRef(in m);

        /// <summary>
        /// Combines element hashes in the same row-major order used by EqualsByRef. Matrices that
        /// are equal element by element under T.Equals therefore get the same hash code.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetHashCodeByRef(in TMatrix m) =>
            HashCodeUtil.CombineHashCodes(
            m.M11.GetHashCode(),
            m.M12.GetHashCode(),
            m.M13.GetHashCode(),
            m.M14.GetHashCode(),
            m.M21.GetHashCode(),
            m.M22.GetHashCode(),
            m.M23.GetHashCode(),
            m.M24.GetHashCode(),
            m.M31.GetHashCode(),
            m.M32.GetHashCode(),
            m.M33.GetHashCode(),
            m.M34.GetHashCode(),
            m.M41.GetHashCode(),
            m.M42.GetHashCode(),
            m.M43.GetHashCode(),
            m.M44.GetHashCode(),
            m.M51.GetHashCode(),
            m.M52.GetHashCode(),
            m.M53.GetHashCode(),
            m.M54.GetHashCode());
        #endregion

        #region IMatrix5x4Math<T, TMatrix>
        /// <summary>
        /// Explicit interface members forward to the struct's public methods, so interface callers
        /// and direct callers run the same code.
        /// </summary>
        TMatrix IMatrix5x4Math<T, TMatrix>.From4x4<TMatrix4x4>(in TMatrix4x4 m) => From4x4(in m);

        bool IMatrixMath<T, TMatrix>.EqualsByRef(in TMatrix a, in TMatrix b) => EqualsByRef(in a, in b);
        
        bool IMatrixMath<T, TMatrix>.OperatorEqualityByRef(in TMatrix a, in TMatrix b) => OperatorEqualityByRef(in a, in b);

        int IMatrixMath<T, TMatrix>.GetHashCodeByRef(in TMatrix x) => GetHashCodeByRef(in x);

        bool IMatrixMath<T, TMatrix>.IsFinite(in TMatrix m) => IsFinite(in m);

        bool IMatrixMath<T, TMatrix>.IsIdentity(in TMatrix m) => IsIdentity(in m);
        #endregion
    }
}
