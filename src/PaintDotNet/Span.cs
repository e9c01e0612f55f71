using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
    /// <summary>
    /// Creates spans over pointers, references and arrays, with the element type inferred from the
    /// argument.
    /// </summary>
    public static class Span
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Span<T> Create<T>(T* pointer, int length)
            where T : unmanaged
            => new Span<T>(pointer, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Span<T> Create<T>(ref T reference, int length)
            => MemoryMarshal.CreateSpan(ref reference, length);

        /// <summary>A span of the one element that <paramref name="reference"/> refers to.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Span<T> Create<T>(ref T reference)
            => new Span<T>(ref reference);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Span<T> Create<T>(T[]? array)
            => new Span<T>(array);
    }

    /// <summary>
    /// Creates read-only spans over pointers, references and arrays, with the element type inferred
    /// from the argument.
    /// </summary>
    public static class ReadOnlySpan
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe ReadOnlySpan<T> Create<T>(T* pointer, int length)
            where T : unmanaged
            => new ReadOnlySpan<T>(pointer, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ReadOnlySpan<T> Create<T>(ref readonly T reference, int length)
            => MemoryMarshal.CreateReadOnlySpan(in reference, length);

        /// <summary>A span of the one element that <paramref name="reference"/> refers to.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ReadOnlySpan<T> Create<T>(ref readonly T reference)
            => new ReadOnlySpan<T>(in reference);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ReadOnlySpan<T> Create<T>(T[]? array)
            => new ReadOnlySpan<T>(array);
    }
}
