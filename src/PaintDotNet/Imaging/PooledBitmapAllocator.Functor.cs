using System;
using System.Collections.Generic;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class PooledBitmapAllocator
{
    private sealed partial class GetAllocateFunctor
    {
        /// <summary>
        /// The pixel format of <typeparamref name="TPixel"/> with the factory that allocates a
        /// pooled bitmap of that pixel type from the allocator's pool.
        /// </summary>
        public KeyValuePair<PixelFormat, Func<SizeInt32, BitmapAllocationOptions, ILockedBitmap>> Invoke<TPixel>(in PooledBitmapAllocator context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            PooledBitmapAllocator allocator = context;
            return KeyValuePair.Create<PixelFormat, Func<SizeInt32, BitmapAllocationOptions, ILockedBitmap>>(
                default(TPixel).PixelFormat,
                (size, options) => allocator.Allocate<TPixel>(size, options));
        }
    }
}
