/*
 * Lets callers update a 3D resource texture from typed pointers, spans or arrays, carrying a plane
 * stride beside the row stride. Arrays become spans, writable spans become read-only spans,
 * read-only spans are pinned and wrapped as ExtentPtr<T>, and ExtentPtr<T> is cast to bytes for
 * the Update methods of IPixelShaderResourceTexture3D. Every overload takes both strides from the
 * caller rather than deriving them. Each chain has an unbounded form and a form taking six
 * extents, minima first, which are forwarded unchanged.
 */
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static class PixelShaderResourceTexture3DExtensions
    {
        public static void Update<T>(
            this IPixelShaderResourceTexture3D resourceTexture,
            ExtentPtr<T> data,
            uint rowStride,
            uint planeStride) where T : unmanaged
        {
            // Only the element type of the pointer changes here. Both strides pass through
            // unchanged and are not scaled by the size of T.
            resourceTexture.Update(data.Cast<byte>(), rowStride, planeStride);
        }

        public unsafe static void Update<T>(
            this IPixelShaderResourceTexture3D resourceTexture,
            ReadOnlySpan<T> data,
            uint rowStride,
            uint planeStride) where T : unmanaged
        {
            // data is pinned only for this block, so the pointer is valid just for the nested
            // call. An empty span pins a null reference and gives a null pointer.
            fixed (T* dataPointer = &data.GetPinnableReference())
            {
                Update(resourceTexture, new ExtentPtr<T>(dataPointer, data.Length), rowStride, planeStride);
            }
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture3D resourceTexture,
            Span<T> data,
            uint rowStride,
            uint planeStride) where T : unmanaged
        {
            Update(resourceTexture, (ReadOnlySpan<T>)data, rowStride, planeStride);
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture3D resourceTexture,
            T[] data,
            uint rowStride,
            uint planeStride) where T : unmanaged
        {
            // AsSpan turns a null array into an empty span, which then takes the empty-span path.
            Update(resourceTexture, data.AsSpan(), rowStride, planeStride);
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture3D resourceTexture,
            ExtentPtr<T> data,
            uint rowStride,
            uint planeStride,
            int minExtentX,
            int minExtentY,
            int minExtentZ,
            int maxExtentX,
            int maxExtentY,
            int maxExtentZ) where T : unmanaged
        {
            // The six extents go on in the same minima-then-maxima order in which the texture's
            // Update packs them.
            resourceTexture.Update(data.Cast<byte>(), rowStride, planeStride, minExtentX, minExtentY, minExtentZ, maxExtentX, maxExtentY, maxExtentZ);
        }

        public unsafe static void Update<T>(
            this IPixelShaderResourceTexture3D resourceTexture,
            ReadOnlySpan<T> data,
            uint rowStride,
            uint planeStride,
            int minExtentX,
            int minExtentY,
            int minExtentZ,
            int maxExtentX,
            int maxExtentY,
            int maxExtentZ) where T : unmanaged
        {
            // Same pinning lifetime and empty-span behaviour as the unbounded span overload above.
            fixed (T* dataPointer = &data.GetPinnableReference())
            {
                Update(resourceTexture, new ExtentPtr<T>(dataPointer, data.Length), rowStride, planeStride, minExtentX, minExtentY, minExtentZ, maxExtentX, maxExtentY, maxExtentZ);
            }
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture3D resourceTexture,
            Span<T> data,
            uint rowStride,
            uint planeStride,
            int minExtentX,
            int minExtentY,
            int minExtentZ,
            int maxExtentX,
            int maxExtentY,
            int maxExtentZ) where T : unmanaged
        {
            Update(resourceTexture, (ReadOnlySpan<T>)data, rowStride, planeStride, minExtentX, minExtentY, minExtentZ, maxExtentX, maxExtentY, maxExtentZ);
        }

        public static void Update<T>(
            this IPixelShaderResourceTexture3D resourceTexture,
            T[] data,
            uint rowStride,
            uint planeStride,
            int minExtentX,
            int minExtentY,
            int minExtentZ,
            int maxExtentX,
            int maxExtentY,
            int maxExtentZ) where T : unmanaged
        {
            Update(resourceTexture, data.AsSpan(), rowStride, planeStride, minExtentX, minExtentY, minExtentZ, maxExtentX, maxExtentY, maxExtentZ);
        }
    }
}
