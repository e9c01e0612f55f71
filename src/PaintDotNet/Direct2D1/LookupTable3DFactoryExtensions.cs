/*
 * Adds overloads that create a 3D lookup table from a typed pointer, a span or an array of
 * unmanaged elements. The array overload wraps its data in a span. The span overload pins the span
 * and wraps it in a typed pointer. The pointer overload reinterprets the data as bytes, computes
 * row and plane strides, and calls the factory's byte-based CreateLookupTable3D.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1;

public static class LookupTable3DFactoryExtensions
{
    /// <summary>
    /// Creates a new lookup table with the specified settings.
    /// </summary>
    public static unsafe ILookupTable3D CreateLookupTable3D<T>(
        this ILookupTable3DFactory factory,
        BufferPrecision precision,
        int extentX,
        int extentY,
        int extentZ,
        ExtentPtr<T> data)
        where T : unmanaged
    {
        Validate.IsNotNull(factory);

        // Row stride in bytes: each entry has four components of the precision's component size.
        // For example, extentX 16 with 4-byte components gives 16 * 16 = 256. Because the casts
        // sit inside checked, a negative extent or an overflow throws OverflowException instead of
        // wrapping.
        uint dataSizeX = checked((uint)extentX * (uint)(precision.GetComponentSize() * 4));

        // Plane stride is one row stride per Y entry, so 16 rows of 256 bytes give 4096. extentZ
        // does not affect either stride.
        uint dataSizeY = checked((uint)extentY * dataSizeX);

        // Converts the element count into a byte count, data.Length * sizeof(T), checked so that
        // an oversized buffer throws.
        ExtentPtr<byte> lookupTableBytes = new(
            (byte*)data.Ptr,
            length: checked(data.Length * sizeof(T)));

        ILookupTable3D lookupTable = factory.CreateLookupTable3D(
            precision,
            extentX,
            extentY,
            extentZ,
            lookupTableBytes,
            dataSizeX,
            dataSizeY);

        return lookupTable;
    }

    public static unsafe ILookupTable3D CreateLookupTable3D<T>(
        this ILookupTable3DFactory factory,
        BufferPrecision precision,
        int extentX,
        int extentY,
        int extentZ,
        ReadOnlySpan<T> data)
        where T : unmanaged
    {
        // The span stays pinned only inside this block, which is why the pointer overload is
        // called and returns before the block ends.
        fixed (T* ptr = &data.GetPinnableReference())
        {
            ExtentPtr<T> extentPtr = new(ptr, data.Length);
            return factory.CreateLookupTable3D(precision, extentX, extentY, extentZ, extentPtr);
        }
    }

    public static ILookupTable3D CreateLookupTable3D<T>(
        this ILookupTable3DFactory factory,
        BufferPrecision precision,
        int extentX,
        int extentY,
        int extentZ,
        T[] data)
        where T : unmanaged
    {
        // Goes through the span overload, which pins the array for the duration of the call.
        return factory.CreateLookupTable3D(precision, extentX, extentY, extentZ, data.AsSpan());
    }
}
