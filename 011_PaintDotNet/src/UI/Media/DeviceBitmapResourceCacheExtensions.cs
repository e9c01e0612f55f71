using PaintDotNet.ObjectModel;
using IDeviceBitmap = PaintDotNet.Direct2D1.IDeviceBitmap;

namespace PaintDotNet.UI.Media
{
    internal static class DeviceBitmapResourceCacheExtensions
    {
        /// <summary>
        /// The device bitmap of a <see cref="DeviceBitmap"/>, from the cache or made and cached.
        /// A DeviceBitmap provides both an image and a bitmap, so the generic form cannot tell
        /// which is wanted; this one asks for the bitmap.
        /// </summary>
        public static IDeviceBitmap GetCachedOrCreateResource(this IResourceCache resourceCache, DeviceBitmap deviceBitmap)
        {
            return resourceCache.GetCachedOrCreateResource<IDeviceBitmap>(deviceBitmap);
        }
    }
}
