/*
 * Overloads that take width and height separately and pass them on as a SizeInt32 to the
 * allocator's own Allocate, for both untyped and pixel-typed allocators.
 */
namespace PaintDotNet.Imaging
{
    using PaintDotNet.MemoryManagement;
    using PaintDotNet.Rendering;

    internal static partial class BitmapAllocatorExtensions
    {
        /// <summary>
        /// Convenience overload that packs the width and height into a SizeInt32.
        /// </summary>
        public static IBitmap Allocate(
            this IBitmapAllocator allocator,
            int width,
            int height,
            AllocationOptions options = AllocationOptions.Default) =>
                allocator.Allocate(new SizeInt32(width, height), options);

        /// <summary>
        /// Pixel-typed form, which forwards to the typed allocator so the returned bitmap keeps
        /// TPixel.
        /// </summary>
        public static IBitmap<TPixel> Allocate<TPixel>(
            this IBitmapAllocator<TPixel> allocator,
            int width,
            int height,
            AllocationOptions options = AllocationOptions.Default)
            where TPixel : unmanaged, INaturalPixelInfo =>
                allocator.Allocate(new SizeInt32(width, height), options);
    }
}
