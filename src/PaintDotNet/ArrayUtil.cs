/*
 * Array helpers that copy native memory into managed arrays, rent buffers from the shared pool,
 * and swap empty arrays for the shared empty singleton.
 */
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    public static partial class ArrayUtil
    {
        /// <summary>
        /// Copies length elements from the pointer into a new array, so the pointer must be
        /// readable for that many elements.
        /// </summary>
        internal static unsafe T[] FromNative<T>(T* pElements, int length)
          where T : unmanaged
        {
            return new ReadOnlySpan<T>(pElements, length).ToArray();
        }

        internal static unsafe T[] FromNative<T>(T* pElements, uint length)
          where T : unmanaged
        {
            // The checked cast throws OverflowException above int.MaxValue, e.g. 3,000,000,000.
            return FromNative(pElements, checked((int)length));
        }

        internal static ArrayPoolBuffer<T> Rent<T>(int minimumLength)
        {
            // Clears on return only when T holds references, so pooled string arrays drop their
            // objects while int arrays skip the clearing cost.
            return Rent<T>(minimumLength, RuntimeHelpers.IsReferenceOrContainsReferences<T>());
        }

        internal static ArrayPoolBuffer<T> Rent<T>(int minimumLength, bool clearArrayOnReturn)
        {
            return ArrayPool<T>.Shared.Use(minimumLength, clearArrayOnReturn);
        }

        [return: NotNullIfNotNull(nameof(array))]
        internal static T[] GetArrayOrEmptySingleton<T>(T[] array)
        {
            // A null array passes straight through, as NotNullIfNotNull promises.
            if (array is null)
            {
                return array;
            }

            // Any zero-length array becomes the shared singleton.
            return (array.Length == 0) ? Array.Empty<T>() : array;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Obsolete("Use System.Array.Empty<T>() instead", true)]
        public static T[] Empty<T>()
        {
            return Array.Empty<T>();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static T[] Infer<T>(params T[] items)
        {
            return items;
        }
    }
}
