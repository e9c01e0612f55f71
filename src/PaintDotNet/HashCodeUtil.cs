using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    /// <summary>
    /// Hash code helpers. CombineHashCodes and CreateHashCode follow <see cref="HashCode"/>, which
    /// differs from one process to the next; the Deterministic members and GetTypeNameCookie give
    /// the same value in every process, for values that are stored or compared across runs.
    /// </summary>
    internal static partial class HashCodeUtil
    {
        private const uint FnvOffsetBasis = 2166136261;
        private const uint FnvPrime = 16777619;

        public static int CombineHashCodes(params ReadOnlySpan<int> hashCodes)
        {
            HashCode hashCode = default;
            foreach (int value in hashCodes)
            {
                hashCode.Add(value);
            }

            return hashCode.ToHashCode();
        }

        public static int CreateHashCode<T>(T[]? array)
        {
            return array is null ? 0 : CreateHashCode(new ReadOnlySpan<T>(array));
        }

        public static int CreateHashCode<T>(ReadOnlySpan<T> values)
        {
            HashCode hashCode = default;
            hashCode.Add(values.Length);
            foreach (T value in values)
            {
                hashCode.Add(value);
            }

            return hashCode.ToHashCode();
        }

        /// <summary>
        /// Combines two hash codes the same way in every process.
        /// </summary>
        public static int CombineHashCodesDeterministic(int hashCode1, int hashCode2)
        {
            uint hash = FnvOffsetBasis;
            hash = Mix(hash, unchecked((uint)hashCode1));
            hash = Mix(hash, unchecked((uint)hashCode2));
            return unchecked((int)hash);
        }

        /// <summary>
        /// A hash of the string that ignores case and is the same in every process (unlike
        /// <see cref="string.GetHashCode()"/>).
        /// </summary>
        public static int CreateHashCodeDeterministicIgnoreCase(string? value)
        {
            if (value is null)
            {
                return 0;
            }

            uint hash = FnvOffsetBasis;
            foreach (char c in value)
            {
                hash = Mix(hash, char.ToUpperInvariant(c));
            }

            return unchecked((int)hash);
        }

        /// <summary>
        /// A value that identifies the type by its full name in every process, for tagging
        /// serialized data with the type that wrote it.
        /// </summary>
        public static uint GetTypeNameCookie<T>()
        {
            return unchecked((uint)CreateHashCodeDeterministicIgnoreCase(typeof(T).FullName ?? typeof(T).Name));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static uint Mix(uint hash, uint value)
        {
            unchecked
            {
                for (int i = 0; i < 4; ++i)
                {
                    hash = (hash ^ (byte)(value >> (8 * i))) * FnvPrime;
                }

                return hash;
            }
        }
    }
}
