using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop;

internal static class StringSpanExtensions
{
    /// <summary>
    /// The string's characters followed by its null terminator, for APIs that take a
    /// null-terminated string with its size: a string's buffer always holds the terminator after its
    /// last character, so the span is read in place, Length + 1 characters long.
    /// </summary>
    public static ReadOnlySpan<char> AsSpanWithNullTerminator(this string value)
    {
        ArgumentNullException.ThrowIfNull(value);
        return MemoryMarshal.CreateReadOnlySpan(ref MemoryMarshal.GetReference(value.AsSpan()), value.Length + 1);
    }
}
