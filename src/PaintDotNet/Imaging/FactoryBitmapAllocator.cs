/*
 * Allocates typed bitmaps through an imaging factory, by default the shared instance. The
 * allocation options are accepted but have no effect on the result, and the factory field is freed
 * when the allocator is disposed.
 */
using PaintDotNet.MemoryManagement;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class FactoryBitmapAllocator<TPixel>
        : Disposable,
          IBitmapAllocator<TPixel>
        where TPixel: unmanaged, INaturalPixelInfo
    {
        private IImagingFactory factory;

        internal FactoryBitmapAllocator()
            : this(ImagingFactory.Instance)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref factory, disposing);
            base.Dispose(disposing);
        }

        public IBitmap<TPixel> Allocate(SizeInt32 size, AllocationOptions options)
        {
            // The options argument is not used, so every call yields a factory bitmap of exactly
            // the given size.
            return factory.CreateBitmap<TPixel>(size.Width, size.Height);
        }

        /// <summary>
        /// The non-generic interface call forwards to the typed Allocate.
        /// </summary>
        IBitmap IBitmapAllocator.Allocate(SizeInt32 size, AllocationOptions options) => Allocate(size, options);
    }
}
