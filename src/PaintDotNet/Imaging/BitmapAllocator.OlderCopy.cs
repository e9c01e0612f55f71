/*
 * Hands out one bitmap allocator per pixel type. Five common pixel types come from static
 * properties built when the class is initialized; any other type is built on first request and
 * kept in a concurrent dictionary. Indexed8 gets a factory-backed allocator. Every other type gets
 * a wrapper around the surface allocator for the same pixel type. Each bitmap the wrapper
 * allocates is an adapter over the new surface's memory, and it frees that surface reference when
 * disposed.
 */
namespace PaintDotNet.Imaging
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using PaintDotNet.Collections;
    using PaintDotNet.Diagnostics;
    using PaintDotNet.Functional;
    using PaintDotNet.MemoryManagement;
    using PaintDotNet.Rendering;

    internal static partial class BitmapAllocator
    {
        public static IBitmapAllocator<TPixel> Get<TPixel>()
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The cast holds because Create closes the wrapper over T for both pixel types, and
            // its Indexed8 branch is typed for ColorIndexed8, so an allocator built for type T
            // implements IBitmapAllocator<T>.
            return (IBitmapAllocator<TPixel>)Get(typeof(TPixel));
        }

        internal static IBitmapAllocator Get(Type pixelType)
        {
            // The five common types are answered from the static properties by type comparison.
            // Only other types reach the dictionary, where GetOrAdd may run Create more than once
            // under contention but keeps a single result.
            if (pixelType == typeof(ColorBgra32))
            {
                return Bgra32;
            }
            else if (pixelType == typeof(ColorPbgra32))
            {
                return Pbgra32;
            }
            else if (pixelType == typeof(ColorBgr32))
            {
                return Bgr32;
            }
            else if (pixelType == typeof(ColorAlpha8))
            {
                return Alpha8;
            }
            else if (pixelType == typeof(ColorIndexed8))
            {
                return Indexed8;
            }
            else
            {
                return pixelTypeToAllocator.GetOrAdd(pixelType, allocatorValueFactory);
            }
        }

        internal static IBitmapAllocator Get(PixelFormat format)
        {
            // Resolves the format through the run-time type of its pixel info object, so formats
            // that share a pixel info type also share an allocator.
            return Get(format.GetPixelInfo().GetType());
        }

        /// <summary>
        /// Bridges from a pixel Type known only at run time to the generic wrapper. Create builds
        /// this by reflection and calls the object overload, which casts to the typed surface
        /// allocator and forwards.
        /// </summary>
        private class WrapFunctor<TPixelSurface, TPixelBitmap>
            : IFunc<object, IBitmapAllocator>,
              IFunc<ISurfaceAllocator<TPixelSurface>, IBitmapAllocator<TPixelBitmap>>
            where TPixelSurface : unmanaged, INaturalPixelInfo
            where TPixelBitmap : unmanaged, INaturalPixelInfo
        {
            public IBitmapAllocator Invoke(object surfaceAllocator)
            {
                return this.Invoke((ISurfaceAllocator<TPixelSurface>)surfaceAllocator);
            }

            public IBitmapAllocator<TPixelBitmap> Invoke(ISurfaceAllocator<TPixelSurface> surfaceAllocator)
            {
                return new AllocatorWrapper<TPixelSurface, TPixelBitmap>(surfaceAllocator);
            }
        }

        private sealed class AllocatorWrapper<TPixelSurface, TPixelBitmap>
            : Disposable,
              IBitmapAllocator<TPixelBitmap>
            where TPixelSurface : unmanaged, INaturalPixelInfo
            where TPixelBitmap : unmanaged, INaturalPixelInfo
        {
            /// <summary>
            /// Runs once per closed wrapper type and rejects pixel pairs of different byte sizes,
            /// because surface memory is reinterpreted as bitmap pixels with the same stride.
            /// Create closes it with one type twice, so that path passes.
            /// </summary>
            static AllocatorWrapper()
            {
                if (default(TPixelSurface).BytesPerPixel != default(TPixelBitmap).BytesPerPixel)
                {
                    throw new InternalErrorException("bpp of pixel types does not match");
                }
            }

            private ISurfaceAllocator<TPixelSurface>? sourceAllocator;

            public AllocatorWrapper(ISurfaceAllocator<TPixelSurface> sourceAllocator)
            {
                Validate.IsNotNull(sourceAllocator, nameof(sourceAllocator));
                this.sourceAllocator = sourceAllocator;
            }

            /// <summary>
            /// Only drops the reference; the source allocator is not disposed here.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                this.sourceAllocator = null;
                base.Dispose(disposing);
            }

            public IBitmap<TPixelBitmap> Allocate(SizeInt32 size, AllocationOptions options = AllocationOptions.Default)
            {
                // Each call allocates a new surface and hands its reference to the adapter, which
                // frees it when the bitmap is disposed.
                return new SharedSurfaceBitmapAdapter<TPixelSurface, TPixelBitmap>(
                    this.sourceAllocator!.Allocate(size, options));
            }

            IBitmap IBitmapAllocator.Allocate(SizeInt32 size, AllocationOptions options)
            {
                return this.Allocate(size, options);
            }
        }

        /// <summary>
        /// Kept in a field so every GetOrAdd call reuses one delegate instead of allocating a new
        /// one.
        /// </summary>
        private static readonly Func<Type, IBitmapAllocator> allocatorValueFactory = Create;
        private static readonly ConcurrentDictionary<Type, IBitmapAllocator> pixelTypeToAllocator =
            ConcurrentDictionaryUtil.Create<Type, IBitmapAllocator>(concurrencyLevel: (ConcurrencyLevel)30);

        public static IBitmapAllocator<ColorBgra32> Bgra32 { get; } = Create<ColorBgra32>();
        public static IBitmapAllocator<ColorPbgra32> Pbgra32 { get; } = Create<ColorPbgra32>();
        public static IBitmapAllocator<ColorBgr32> Bgr32 { get; } = Create<ColorBgr32>();
        public static IBitmapAllocator<ColorAlpha8> Alpha8 { get; } = Create<ColorAlpha8>();
        public static IBitmapAllocator<ColorIndexed8> Indexed8 { get; } = Create<ColorIndexed8>();

        private static IBitmapAllocator<TPixel> Create<TPixel>()
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return (IBitmapAllocator<TPixel>)Create(typeof(TPixel));
        }

        private static IBitmapAllocator Create(Type pixelType)
        {
            if (pixelType == typeof(ColorIndexed8))
            {
                // Indexed pixels get a factory-backed allocator instead of a wrapped surface
                // allocator.
                return new FactoryBitmapAllocator<ColorIndexed8>(ImagingFactory.Instance);
            }
            else
            {
                var surfaceAllocator = SurfaceAllocator.Get(pixelType);
                // Closes WrapFunctor with the same type as both surface pixel and bitmap pixel,
                // e.g. WrapFunctor<ColorBgr32, ColorBgr32>, so the byte-size check in
                // AllocatorWrapper holds.
                var wrapFunctorType = typeof(WrapFunctor<,>).MakeGenericType(
                    pixelType,
                    pixelType);
                var wrapFunctor = (IFunc<object, IBitmapAllocator>)Activator.CreateInstance(wrapFunctorType)!;
                return wrapFunctor.Invoke(surfaceAllocator);
            }
        }

        private sealed class SharedSurfaceBitmapAdapter<TPixelSurface, TPixelBitmap>
            : SharedBitmap<TPixelBitmap>,
              Direct2D1.IBitmapDeviceContextSource
            where TPixelSurface : unmanaged, INaturalPixelInfo
            where TPixelBitmap : unmanaged, INaturalPixelInfo
        {
            private ISurfaceRef<TPixelSurface>? surface;

            /// <summary>
            /// Presents the surface's own memory as the bitmap: Scan0 becomes the pixel pointer,
            /// the surface stride is kept, and the resolution is fixed at 96 DPI on both axes.
            /// </summary>
            public unsafe SharedSurfaceBitmapAdapter(ISurfaceRef<TPixelSurface> surface)
                : base(
                      surface,
                      surface.Size(),
                      (TPixelBitmap*)surface.Scan0,
                      surface.Stride,
                      96.0,
                      96.0)
            {
                this.surface = surface;
            }

            protected override void Dispose(bool disposing)
            {
                // The surface reference is freed before the base is disposed.
                DisposableUtil.Free(ref this.surface, disposing);
                base.Dispose(disposing);
            }

            public Direct2D1.IDeviceContext? TryGetDeviceContextRef(
                Direct2D1.IDirect2DFactory1 factory,
                PixelFormat pixelFormat)
            {
                // Yields null when the surface does not implement the device-context interface.
                return (this.surface as Direct2D1.IBitmapDeviceContextSource)?
                    .TryGetDeviceContextRef(factory, pixelFormat);
            }

            public void InvalidateDeviceContext()
            {
                (this.surface as Direct2D1.IBitmapDeviceContextSource).InvalidateDeviceContext();
            }
        }
    }
}
