/*
 * Makes ExtentPtr values from a pointer and a native-sized length. It also checks that two, three
 * or four extents have equal lengths. Every method is marked for aggressive inlining, and all
 * failures share one throw helper.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Helpers for <see cref="ExtentPtr{T}"/>.
/// </summary>
public static unsafe class ExtentPtr
{
    /// <summary>Creates an extent from a pointer and a native-sized count, which must fit an int.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ExtentPtr<T> Create<T>(T* ptr, nint length)
        where T : unmanaged
    {
        // checked makes a length too big for an int throw OverflowException instead of wrapping;
        // 3,000,000,000, for example, exceeds int.MaxValue.
        return new ExtentPtr<T>(ptr, checked((int)length));
    }

    /// <summary>Throws <see cref="ArgumentException"/> unless the extents have the same length.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void VerifyEqualLengths<T1, T2>(ExtentPtr<T1> extent1, ExtentPtr<T2> extent2)
        where T1 : unmanaged
        where T2 : unmanaged
    {
        if (extent1.Length != extent2.Length)
        {
            ThrowLengthsNotEqual();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void VerifyEqualLengths<T1, T2, T3>(ExtentPtr<T1> extent1, ExtentPtr<T2> extent2, ExtentPtr<T3> extent3)
        where T1 : unmanaged
        where T2 : unmanaged
        where T3 : unmanaged
    {
        // Every length is compared with the first extent's length.
        if (extent1.Length != extent2.Length || extent1.Length != extent3.Length)
        {
            ThrowLengthsNotEqual();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void VerifyEqualLengths<T1, T2, T3, T4>(ExtentPtr<T1> extent1, ExtentPtr<T2> extent2, ExtentPtr<T3> extent3, ExtentPtr<T4> extent4)
        where T1 : unmanaged
        where T2 : unmanaged
        where T3 : unmanaged
        where T4 : unmanaged
    {
        if (extent1.Length != extent2.Length || extent1.Length != extent3.Length || extent1.Length != extent4.Length)
        {
            ThrowLengthsNotEqual();
        }
    }

    /// <summary>
    /// Throwing from a separate method keeps the throw statement out of the inlined callers.
    /// </summary>
    private static void ThrowLengthsNotEqual() => throw new ArgumentException("The extents must have the same length");
}
