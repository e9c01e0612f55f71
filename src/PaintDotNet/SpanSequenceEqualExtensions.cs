using System;

namespace PaintDotNet;

internal static class SpanSequenceEqualExtensions
{
    /// <summary>
    /// Compares two spans item by item, as <see cref="MemoryExtensions.SequenceEqual{T}(ReadOnlySpan{T}, ReadOnlySpan{T})"/>
    /// does, but first checks whether both view the same memory: spans of one length that start at
    /// the same address are equal without reading them (the known colour profiles are compared
    /// this way, often against the very array they came from).
    /// </summary>
    public static bool SequenceEqualPtr<T>(this ReadOnlySpan<T> span, ReadOnlySpan<T> other)
        where T : IEquatable<T>
    {
        if (span.Length != other.Length)
        {
            return false;
        }

        if (span.Length == 0
            || Unsafe.AreSame(ref System.Runtime.InteropServices.MemoryMarshal.GetReference(span), ref System.Runtime.InteropServices.MemoryMarshal.GetReference(other)))
        {
            return true;
        }

        return span.SequenceEqual(other);
    }
}
