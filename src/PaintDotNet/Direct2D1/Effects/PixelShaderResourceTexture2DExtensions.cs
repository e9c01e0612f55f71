/*
 * Lets callers update a 2D resource texture from typed regions, pointers, spans or arrays instead
 * of byte pointers. Each overload narrows its input one step toward the byte-based Update methods
 * of IPixelShaderResourceTexture2D. Arrays become spans, writable spans become read-only spans,
 * read-only spans are pinned and wrapped as ExtentPtr<T>, and ExtentPtr<T> is reinterpreted as
 * bytes with Cast. RegionPtr overloads read the buffer extent and stride from the region itself.
 * Each chain has an unbounded form and a form taking minimum and maximum X and Y extents, which
 * are forwarded unchanged in that order.
 */
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static class PixelShaderResourceTexture2DExtensions
    {
        public static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            RegionPtr<T> data) where T : unmanaged
        {
            // The checked cast makes a negative region stride throw OverflowException instead of
            // wrapping to a huge unsigned value.
            Update(resourceTexture, data.BufferExtent, checked((uint)data.Stride));
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            ExtentPtr<T> data,
            uint rowStride) where T : unmanaged
        {
            // Only the pointer's element type changes here. rowStride is forwarded unchanged and
            // is not scaled by the size of T.
            resourceTexture.Update(data.Cast<byte>(), rowStride);
        }

        public unsafe static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            ReadOnlySpan<T> data,
            uint rowStride) where T : unmanaged
        {
            // The pointer stays pinned only inside this block, so it is valid only while the
            // nested Update runs. An empty span pins a null reference and yields a null pointer.
            fixed (T* dataPointer = &data.GetPinnableReference())
            {
                Update(resourceTexture, new ExtentPtr<T>(dataPointer, data.Length), rowStride);
            }
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            Span<T> data,
            uint rowStride) where T : unmanaged
        {
            Update(resourceTexture, (ReadOnlySpan<T>)data, rowStride);
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            T[] data,
            uint rowStride) where T : unmanaged
        {
            // AsSpan on a null array gives an empty span, so a null array reaches the empty-span
            // path of the pinning overload.
            Update(resourceTexture, data.AsSpan(), rowStride);
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            RegionPtr<T> data,
            int minExtentX,
            int minExtentY,
            int maxExtentX,
            int maxExtentY) where T : unmanaged
        {
            // Uses the same region-derived buffer and checked stride as the unbounded region
            // overload, adding the four bounds.
            resourceTexture.Update(data.BufferExtent, checked((uint)data.Stride), minExtentX, minExtentY, maxExtentX, maxExtentY);
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            ExtentPtr<T> data,
            uint rowStride,
            int minExtentX,
            int minExtentY,
            int maxExtentX,
            int maxExtentY) where T : unmanaged
        {
            resourceTexture.Update(data.Cast<byte>(), rowStride, minExtentX, minExtentY, maxExtentX, maxExtentY);
        }

        public unsafe static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            ReadOnlySpan<T> data,
            uint rowStride,
            int minExtentX,
            int minExtentY,
            int maxExtentX,
            int maxExtentY) where T : unmanaged
        {
            fixed (T* dataPointer = &data.GetPinnableReference())
            {
                Update(resourceTexture, new ExtentPtr<T>(dataPointer, data.Length), rowStride, minExtentX, minExtentY, maxExtentX, maxExtentY);
            }
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            Span<T> data,
            uint rowStride,
            int minExtentX,
            int minExtentY,
            int maxExtentX,
            int maxExtentY) where T : unmanaged
        {
            Update(resourceTexture, (ReadOnlySpan<T>)data, rowStride, minExtentX, minExtentY, maxExtentX, maxExtentY);
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture2D resourceTexture,
            T[] data,
            uint rowStride,
            int minExtentX,
            int minExtentY,
            int maxExtentX,
            int maxExtentY) where T : unmanaged
        {
            Update(resourceTexture, data.AsSpan(), rowStride, minExtentX, minExtentY, maxExtentX, maxExtentY);
        }
    }
}
