using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    /// <summary>
    /// The shared bodies of Equals(object) and operator == for types that implement
    /// <see cref="IEquatable{T}"/>.
    /// </summary>
    internal static class EquatableUtil
    {
        /// <summary>
        /// For Equals(object): true only when <paramref name="other"/> is a <typeparamref name="T"/>
        /// equal to <paramref name="self"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Equals<T, TOther>(in T self, TOther? other)
            where T : IEquatable<T>
        {
            return other is T otherT && self.Equals(otherT);
        }

        /// <summary>
        /// For operator ==: two nulls are equal, a null and a non-null are not.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool OperatorEquals<T>(T? a, T? b)
            where T : IEquatable<T>
        {
            if (a is null)
            {
                return b is null;
            }

            return b is not null && a.Equals(b);
        }

        /// <summary>
        /// Compares two blocks of memory byte for byte.
        /// </summary>
        public static unsafe bool Equals(void* pFirst, void* pSecond, nint byteCount)
        {
            ArgumentOutOfRangeException.ThrowIfNegative(byteCount);
            if (pFirst == pSecond)
            {
                return true;
            }

            return new ReadOnlySpan<byte>(pFirst, checked((int)byteCount))
                .SequenceEqual(new ReadOnlySpan<byte>(pSecond, checked((int)byteCount)));
        }
    }
}
