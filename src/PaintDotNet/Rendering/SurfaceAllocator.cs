/*
 * Provides one surface allocator per pixel type. The four common formats use static fields picked
 * by direct type checks. Any other type gets a PooledSurfaceAllocator built by reflection on first
 * request, which is kept in a concurrent dictionary. Get<TPixel> and the properties are thin front
 * ends to these.
 */
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    internal static class SurfaceAllocator
    {
        /// <summary>
        /// This holds allocators only for pixel types other than the four with their own fields
        /// below.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object> pixelTypeToAllocator = ConcurrentDictionaryUtil.Create<Type, object>(ConcurrencyLevel.Extreme);

        // To avoid a single action while creating an image causing stop-the-world, we'll have separate
        // allocators for each pixel format
        private static readonly ISurfaceAllocator<ColorBgra> bgraAllocator = new PooledSurfaceAllocator<ColorBgra>();
        private static readonly ISurfaceAllocator<ColorBgra32> bgra32Allocator = new PooledSurfaceAllocator<ColorBgra32>();
        private static readonly ISurfaceAllocator<ColorPbgra32> pbgra32Allocator = new PooledSurfaceAllocator<ColorPbgra32>();
        private static readonly ISurfaceAllocator<ColorAlpha8> alpha8Allocator = new PooledSurfaceAllocator<ColorAlpha8>();

        public static ISurfaceAllocator<ColorBgra> Bgra
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => bgraAllocator;
        }

        public static ISurfaceAllocator<ColorBgra32> Bgra32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => bgra32Allocator;
        }

        public static ISurfaceAllocator<ColorPbgra32> Pbgra32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => pbgra32Allocator;
        }

        public static ISurfaceAllocator<ColorAlpha8> Alpha8
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => alpha8Allocator;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISurfaceAllocator<TPixel> Get<TPixel>()
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return (ISurfaceAllocator<TPixel>)Get(typeof(TPixel));
        }

        internal static object Get(Type pixelType)
        {
            // These reference comparisons settle the common formats without touching the
            // dictionary.
            if (pixelType == typeof(ColorBgra)) return bgraAllocator;
            if (pixelType == typeof(ColorBgra32)) return bgra32Allocator;
            if (pixelType == typeof(ColorPbgra32)) return pbgra32Allocator;
            if (pixelType == typeof(ColorAlpha8)) return alpha8Allocator;

            if (pixelTypeToAllocator.TryGetValue(pixelType, out object? allocator))
        return allocator;

    // Can't ever remove anything from this cache because each allocator could possibly have allocated Images
    // with live references to the allocator itself, or its storage.
    object newAllocator = Create(pixelType);
        // Two threads can both miss and each create an allocator. GetOrAdd keeps one of them, and
        // the thread whose instance lost disposes it.
        allocator = pixelTypeToAllocator.GetOrAdd(pixelType, newAllocator);
        if (allocator != newAllocator)
        {
            ((IDisposable)newAllocator).Dispose();
        }
        return allocator;
        }

        private static object Create(Type pixelType)
        {
            // A default value of the pixel struct is created only to read BitsPerPixel.
            var info = (IPixelInfo)Activator.CreateInstance(pixelType);
            int bitsPerPixel = info.BitsPerPixel;

            // Formats below 8 bits per pixel, such as 1 or 4, are rejected with ArgumentException.
            if (bitsPerPixel < 8)
            {
                throw new ArgumentException($"Cannot create allocator for {pixelType.Name}, because <8bpp is not supported by the ISurface API");
            }

            // The true argument lets Activator use a non-public constructor.
            return Activator.CreateInstance(typeof(PooledSurfaceAllocator<>).MakeGenericType(pixelType), true);
        }
    }
}
