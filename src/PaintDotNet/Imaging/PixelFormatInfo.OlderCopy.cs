/*
 * Fills a cache once, in the static constructor, mapping each pixel format the imaging factory
 * enumerates to its IPixelFormatInfo2 object.
 */
using PaintDotNet.ComponentModel;
using System.Collections.Generic;

namespace PaintDotNet.Imaging
{
    internal static partial class PixelFormatInfo
    {
        private static readonly Dictionary<PixelFormat, IPixelFormatInfo2> cache;

        static PixelFormatInfo()
        {
            cache = new Dictionary<PixelFormat, IPixelFormatInfo2>();

            foreach (var componentInfo in ImagingFactory.Instance.CreateComponentEnumerator(ComponentType.PixelFormat, ComponentEnumerateOptions.None))
            {
                var pixelFormatInfo = componentInfo.CreateRef<IPixelFormatInfo2>();
                // Dictionary.Add throws on a duplicate key, so two components reporting the same
                // PixelFormat would make type initialization fail.
                cache.Add(pixelFormatInfo.PixelFormat, pixelFormatInfo);
                // Only the enumerated component info is disposed here. The cached pixelFormatInfo
                // is kept for the life of the cache.
                componentInfo.Dispose();
            }
        }
    }
}
