using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Copying, clearing, filling and comparing raw memory. Byte counts come in whichever integer type
/// the caller has; a negative count is an error.
/// </summary>
public static unsafe class BufferUtil
{
    public static void Copy(void* dst, void* src, long byteCount) => Copy(dst, src, checked((ulong)byteCount));

    public static void Copy(void* dst, void* src, nuint byteCount) => Copy(dst, src, (ulong)byteCount);

    /// <summary>Copies <paramref name="byteCount"/> bytes; the two buffers may overlap.</summary>
    public static void Copy(void* dst, void* src, ulong byteCount) =>
        Buffer.MemoryCopy(src, dst, byteCount, byteCount);

    /// <summary>
    /// Copies <paramref name="length"/> elements of <paramref name="elementSize"/> bytes, starting
    /// at element <paramref name="srcIndex"/> of a source of <paramref name="srcLength"/> elements,
    /// to <paramref name="dst"/>; the range must lie within the source.
    /// </summary>
    public static void CopyElements(void* dst, void* src, int srcLength, int srcIndex, int length, int elementSize)
    {
        CheckElementRange(srcLength, srcIndex, length, elementSize);
        Copy(dst, (byte*)src + ((long)srcIndex * elementSize), (long)length * elementSize);
    }

    /// <summary>
    /// Copies <paramref name="length"/> elements of <paramref name="elementSize"/> bytes from
    /// <paramref name="src"/> to element <paramref name="dstIndex"/> of a destination of
    /// <paramref name="dstLength"/> elements; the range must lie within the destination.
    /// </summary>
    public static void CopyElements(void* dst, int dstLength, int dstIndex, void* src, int length, int elementSize)
    {
        CheckElementRange(dstLength, dstIndex, length, elementSize);
        Copy((byte*)dst + ((long)dstIndex * elementSize), src, (long)length * elementSize);
    }

    private static void CheckElementRange(int bufferLength, int index, int length, int elementSize)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(bufferLength);
        ArgumentOutOfRangeException.ThrowIfNegative(index);
        ArgumentOutOfRangeException.ThrowIfNegative(length);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(elementSize);
        if ((long)index + length > bufferLength)
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }
    }

    public static void Clear(void* dst, long byteCount) => Clear(dst, checked((ulong)byteCount));

    public static void Clear(void* dst, nuint byteCount) => Clear(dst, (ulong)byteCount);

    /// <summary>Sets <paramref name="byteCount"/> bytes to zero.</summary>
    public static void Clear(void* dst, ulong byteCount)
    {
        byte* p = (byte*)dst;
        while (byteCount > 0)
        {
            uint chunk = (uint)Math.Min(byteCount, uint.MaxValue);
            Unsafe.InitBlockUnaligned(p, 0, chunk);
            p += chunk;
            byteCount -= chunk;
        }
    }

    public static void BitwiseFill<T>(T* dst, T value, long count)
        where T : unmanaged
        => BitwiseFill(dst, value, checked((ulong)count));

    /// <summary>Writes <paramref name="value"/> into each of <paramref name="count"/> elements.</summary>
    public static void BitwiseFill<T>(T* dst, T value, ulong count)
        where T : unmanaged
    {
        while (count > 0)
        {
            int chunk = (int)Math.Min(count, int.MaxValue);
            new Span<T>(dst, chunk).Fill(value);
            dst += chunk;
            count -= (ulong)chunk;
        }
    }

    public static void BitwiseFill<T>(ref T dst, T value, int count)
        where T : unmanaged
        => System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref dst, count).Fill(value);

    public static bool BitwiseEquals(void* buffer1, void* buffer2, long byteCount) => BitwiseEquals(buffer1, buffer2, checked((ulong)byteCount));

    /// <summary>True when the two buffers hold the same <paramref name="byteCount"/> bytes.</summary>
    public static bool BitwiseEquals(void* buffer1, void* buffer2, ulong byteCount)
    {
        byte* p1 = (byte*)buffer1;
        byte* p2 = (byte*)buffer2;
        while (byteCount > 0)
        {
            int chunk = (int)Math.Min(byteCount, int.MaxValue);
            if (!new ReadOnlySpan<byte>(p1, chunk).SequenceEqual(new ReadOnlySpan<byte>(p2, chunk)))
            {
                return false;
            }

            p1 += chunk;
            p2 += chunk;
            byteCount -= (ulong)chunk;
        }

        return true;
    }

    /// <summary>True when every one of <paramref name="count"/> elements has the bits of <paramref name="value"/>.</summary>
    public static bool BitwiseAllEqualTo<T>(T* buffer, T value, long count)
        where T : unmanaged
    {
        ReadOnlySpan<byte> valueBytes = new ReadOnlySpan<byte>(&value, sizeof(T));
        for (long i = 0; i < count; ++i)
        {
            if (!new ReadOnlySpan<byte>(buffer + i, sizeof(T)).SequenceEqual(valueBytes))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>True when all <paramref name="count"/> elements have the same bits (an empty buffer is).</summary>
    public static bool BitwiseIsHomogenous<T>(T* buffer, long count)
        where T : unmanaged
        => count <= 0 || BitwiseAllEqualTo(buffer, *buffer, count);
}
