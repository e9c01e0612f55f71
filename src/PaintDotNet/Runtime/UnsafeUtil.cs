using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Runtime
{
    /// <summary>
    /// The method names in this class are <strong>intentionally verbose</strong>!
    /// In case of doubt, follow <see cref="Unsafe"/>'s method naming style and syntax.
    /// </summary>
    internal static partial class UnsafeUtil
    {
        /// <summary>
        /// Returns a pointer to the given by-ref parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter to pin.</typeparam>
        /// <param name="value">The parameter to pin.</param>
        /// <returns>A pointer to the given parameter.</returns>
        public static unsafe T* DangerousAddressOf<T>(in T value)
            where T : unmanaged
        {
            return (T*)Unsafe.AsPointer(ref Unsafe.AsRef(in value));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [Conditional("DEBUG")]
        private static void AssertIsPowerOf2(int value)
        {
#if DEBUG
            if (value <= 0)
            {
                throw new InvalidOperationException($"value ({value}) must be a power of 2");
            }
                
            if ((value & (value - 1)) != 0)
            {
                throw new InvalidOperationException($"value ({value}) is not a power of 2 (it must have only 1 bit set)");
            }
#endif
        }

        /// <summary>
        /// Determines if the given pointer's address alignment
        /// is aligned to the specified boundary.
        /// </summary>
        /// <param name="p">The pointer.</param>
        /// <param name="alignmentPow2">
        /// The alignment boundary.
        /// Must be 2 raised to some power.
        /// </param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe bool IsAligned(void* p, int alignmentPow2)
        {
            AssertIsPowerOf2(alignmentPow2);
            nint alignment = alignmentPow2;
            return ((nint)p & (alignment - 1)) == 0;
        }

        /// <summary>
        /// Given the specified pointer and alignment boundary, returns the
        /// number of bytes until the pointer is aligned.
        /// </summary>
        /// <param name="p">The pointer.</param>
        /// <param name="alignmentPow2">
        /// The alignment boundary.
        /// Must be 2 raised to some power.
        /// </param>
        /// <returns>
        /// If the pointer is already aligned, <paramref name="alignmentPow2"/>.
        /// Otherwise, the number of bytes from the pointer to the next
        /// location which is aligned.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe int BytesUntilAligned(void* p, int alignmentPow2)
        {
            AssertIsPowerOf2(alignmentPow2);
            nint alignment = alignmentPow2;
            return alignmentPow2 - (int)((nint)p & (alignment - 1));
        }

        /// <summary>
        /// Given the specified pointer and alignment boundary, returns the
        /// number of bytes until the pointer is aligned.
        /// </summary>
        /// <param name="p">The pointer.</param>
        /// <param name="alignmentPow2">
        /// The alignment boundary.
        /// Must be 2 raised to some power.
        /// </param>
        /// <param name="max">The maximum value to return.</param>
        /// <returns>
        /// Same as <see cref="BytesUntilAligned(void*, int)" />, except the
        /// value returned will never be greater than <paramref name="max"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe int BytesUntilAlignedClamped(void* p, int alignmentPow2, int max)
        {
            AssertIsPowerOf2(alignmentPow2);
            var result = BytesUntilAligned(p, alignmentPow2);
            return Math.Min(max, result);
        }

        /// <summary>
        /// Given the specified pointer and alignment boundary, returns the
        /// number of bytes until the pointer is aligned.
        /// </summary>
        /// <param name="p">The pointer.</param>
        /// <param name="alignmentPow2">
        /// The alignment boundary.
        /// Must be 2 raised to some power.
        /// </param>
        /// <param name="max">The maximum value to return.</param>
        /// <returns>
        /// Same as <see cref="BytesUntilAligned(void*, int)" />, except the
        /// value returned will never be greater than <paramref name="max"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe long BytesUntilAlignedClamped(void* p, int alignmentPow2, long max)
        {
            AssertIsPowerOf2(alignmentPow2);
            var result = BytesUntilAligned(p, alignmentPow2);
            return Math.Min(max, result);
        }

        /// <summary>
        /// Copies <paramref name="byteCount"/> bytes from <paramref name="source"/> to <paramref name="destination"/>.
        /// </summary>
        /// <param name="destination">The target address of the copy operation.</param>
        /// <param name="source">The source address of the copy operation.</param>
        /// <param name="byteCount">The number of bytes to copy.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="byteCount"/> is negative.</exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void CopyBlockUnaligned(void* destination, void* source, long byteCount)
        {
            CopyBlockUnaligned(destination, source, checked((ulong)byteCount));
        }

        /// <summary>
        /// Copies <paramref name="byteCount"/> bytes from <paramref name="source"/> to <paramref name="destination"/>.
        /// </summary>
        /// <param name="destination">The target address of the copy operation.</param>
        /// <param name="source">The source address of the copy operation.</param>
        /// <param name="byteCount">The number of bytes to copy.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void CopyBlockUnaligned(void* destination, void* source, ulong byteCount)
        {
            Validate.Begin().IsNotNull(destination, nameof(destination)).IsNotNull(source, nameof(source)).Check();

            var todo = byteCount;
            var pDest = (byte*)destination;
            var pSrc = (byte*)source;

            while (todo > 0)
            {
                // This is how we enable blocks larger than 4GB
                var stepSize = (uint)Math.Min(todo, uint.MaxValue);

                System.Runtime.CompilerServices.Unsafe.CopyBlockUnaligned(pDest, pSrc, stepSize);

                pDest += stepSize;
                pSrc += stepSize;

                todo -= stepSize;
            }
        }

        /// <inheritdoc cref="Unsafe.InitBlockUnaligned(void*, byte, uint)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void InitBlockUnaligned(void* startAddress, byte value, int byteCount)
        {
            System.Runtime.CompilerServices.Unsafe.InitBlockUnaligned(startAddress, value, checked((uint)byteCount));
        }

        /// <inheritdoc cref="Unsafe.InitBlockUnaligned(void*, byte, uint)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void InitBlockUnaligned(void* startAddress, byte value, uint byteCount)
        {
            System.Runtime.CompilerServices.Unsafe.InitBlockUnaligned(startAddress, value, byteCount);
        }

        /// <summary>
        /// Fills the block of memory at the specified address with the given value.
        /// </summary>
        /// <param name="startAddress">The start of the block to set.</param>
        /// <param name="value">The value to assign to each byte.</param>
        /// <param name="byteCount">The number of bytes to initialize.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="byteCount"/> is negative.</exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void InitBlockUnaligned(void* startAddress, byte value, long byteCount)
        {
            InitBlockUnaligned(startAddress, value, checked((ulong)byteCount));
        }

        /// <summary>
        /// Fills the block of memory at the specified address with the given value.
        /// </summary>
        /// <param name="startAddress">The start of the block to set.</param>
        /// <param name="value">The value to assign to each byte.</param>
        /// <param name="byteCount">The number of bytes to initialize.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void InitBlockUnaligned(void* startAddress, byte value, ulong byteCount)
        {
            Validate.IsNotNull(startAddress, nameof(startAddress));

            var todo = byteCount;
            byte* p = (byte*)startAddress;

            while (todo > 0)
            {
                // This is how we enable blocks larger than 4GB
                var stepSize = (uint)Math.Min(todo, uint.MaxValue);

                System.Runtime.CompilerServices.Unsafe.InitBlockUnaligned(p, value, stepSize);

                p += stepSize;
                todo -= stepSize;
            }
        }
    }
}
