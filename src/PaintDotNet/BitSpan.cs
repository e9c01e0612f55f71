/*
 * Views a span of uint as a packed array of bits, 32 per element, and reads and writes them in the
 * caller's memory. Bit i sits in element i / 32 at position i % 32, counted from the least
 * significant bit. The indexer and ranged Fill check indexes and then call the Unchecked methods.
 * Clear, the one-argument Fill, Invert, And, Or and Xor work on whole elements, the bitwise ones
 * through TensorPrimitives.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.HighPerformance.Helpers;
using System.Numerics.Tensors;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Represents a region (range) of bits that are "on" (one) or "off" (zero).
/// </summary>
internal readonly ref struct BitSpan
{
    /// <summary>
    /// Backing storage; each element holds 32 bits, so Length is always a multiple of 32.
    /// </summary>
    private readonly Span<uint> span;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static BitSpan FromUInt32Span(Span<uint> span) => new(span);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private BitSpan(Span<uint> span)
    {
        // Widening to long first keeps the check itself from overflowing, and the limit keeps
        // Length and every bit index within int.
        if ((long)span.Length << 5 > int.MaxValue) // multiply by 32
        {
            throw new ArgumentException("span is too long");
        }
        
        this.span = span;
    }

    public static explicit operator BitSpan(Span<uint> span) => FromUInt32Span(span);

    public int Length
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => span.Length << 5; // multiply by 32
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private bool CheckIndex(int index) => (uint)index < (uint)Length;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void VerifyIndex(int index)
    {
        if (!CheckIndex(index))
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }
    }

    public bool this[int index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyIndex(index);
            return GetUnchecked(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyIndex(index);
            SetUnchecked(index, value);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool GetUnchecked(int index)
    {
        var element = span[index >> 5]; // divide by 32
        var result = BitHelper.HasFlag(element, index & 31); // rem by 32
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetUnchecked(int index, bool value)
    {
        ref var element = ref span[index >> 5]; // divide by 32
        BitHelper.SetFlag(ref element, index & 31, value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear() => span.Clear();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Fill(bool value)
    {
        // ToBitwiseMask32 gives all ones for true and zero for false, so each element becomes
        // 0xFFFFFFFF or 0.
        uint bitMask = (uint)value.ToBitwiseMask32();
        span.Fill(bitMask);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Fill(int startIndex, int length, bool value)
    {
        VerifyIndex(startIndex);
        VerifyIndex(startIndex + length - 1);
        FillUnchecked(startIndex, length, value);
    }

    public void FillUnchecked(int startIndex, int length, bool value)
    {
        if (length == 0)
        {
            return;
        }

        int bitsRemaining = length;
        uint bitMask = (uint)value.ToBitwiseMask32();
        int i32Index = startIndex >> 5; // divide by 32
        
        ref uint i32Ref = ref Unsafe.Add(ref span[0], i32Index);

        byte startRem = unchecked((byte)(startIndex & 31)); // rem by 32
        byte startFillCount = unchecked((byte)(32 - startRem));
        byte thisFillCount = checked((byte)Math.Min(bitsRemaining, startFillCount));

        // A count under 32 means a partial head element, written with SetRange. For startIndex 40
        // and length 70, bits 8 to 31 of element 1 are set, then element 2 is filled whole, then
        // bits 0 to 13 of element 3.
        if (thisFillCount < 32)
        {
            BitHelper.SetRange(ref i32Ref, startRem, thisFillCount, bitMask);
            bitsRemaining -= thisFillCount;
            i32Ref = ref Unsafe.Add(ref i32Ref, 1);
            startRem = 0;
            thisFillCount = checked((byte)Math.Min(bitsRemaining, 32));
        }

        // Whole elements in the middle go to BufferUtil.BitwiseFill in one call rather than bit by
        // bit.
        int fillCount = bitsRemaining >> 5; // divide by 32;
        if (fillCount > 0)
        {
            BufferUtil.BitwiseFill(ref i32Ref, bitMask, fillCount);
            bitsRemaining &= 31;
            i32Ref = ref Unsafe.Add(ref i32Ref, fillCount);
        }

        // Fewer than 32 bits remain here, placed at the low end of the next element.
        if (bitsRemaining > 0)
        {
            BitHelper.SetRange(ref i32Ref, 0, (byte)bitsRemaining, bitMask);
        }
    }

    /// <summary>
    /// The complement is written back into the same span.
    /// </summary>
    public void Invert() => TensorPrimitives.OnesComplement<uint>(span, span);

    /// <summary>
    /// The result overwrites this span; other is only read.
    /// </summary>
    public void And(BitSpan other) => TensorPrimitives.BitwiseAnd<uint>(span, other.span, span);

    public void Or(BitSpan other) => TensorPrimitives.BitwiseOr<uint>(span, other.span, span);

    public void Xor(BitSpan other) => TensorPrimitives.Xor<uint>(span, other.span, span);
}
