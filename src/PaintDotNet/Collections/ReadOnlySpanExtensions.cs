using System;

namespace PaintDotNet.Collections;

/// <summary>
/// Operations on read-only spans (RentedArray imports them with using static).
/// </summary>
internal static class ReadOnlySpanExtensions
{
    /// <summary>
    /// A rented copy of the span's items, as long as the span.
    /// </summary>
    public static RentedArray<T> ToRentedArray<T>(this ReadOnlySpan<T> span, bool zeroFill = true)
    {
        return RentedArray.Create(span, zeroFill);
    }

    /// <summary>
    /// The same copy; allowSmallBuffers is what RentedArray always does (see its constructor of
    /// that form).
    /// </summary>
    public static RentedArray<T> ToRentedArray<T>(this ReadOnlySpan<T> span, bool allowSmallBuffers, bool zeroFill = true)
    {
        return RentedArray.Create(span, zeroFill);
    }
}
