using PaintDotNet.ObjectModel;
using IDeviceBitmap = PaintDotNet.Direct2D1.IDeviceBitmap;
using ISolidColorBrush = PaintDotNet.Direct2D1.ISolidColorBrush;
using ITextLayout = PaintDotNet.DirectWrite.ITextLayout;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// The device resources of media objects that provide more than one kind of resource, so that
    /// the generic form cannot tell which is wanted: each of these asks for the most specific one.
    /// </summary>
    internal static class MediaResourceCacheExtensions
    {
        /// <summary>
        /// The device bitmap of a <see cref="DeviceBitmap"/> (which provides an image and a
        /// bitmap), from the cache or made and cached.
        /// </summary>
        public static IDeviceBitmap GetCachedOrCreateResource(this IResourceCache resourceCache, DeviceBitmap deviceBitmap)
        {
            return resourceCache.GetCachedOrCreateResource<IDeviceBitmap>(deviceBitmap);
        }

        /// <summary>
        /// The solid color brush of a <see cref="SolidColorBrush"/> (which provides a device brush
        /// and a solid color brush), from the cache or made and cached.
        /// </summary>
        public static ISolidColorBrush GetCachedOrCreateResource(this IResourceCache resourceCache, SolidColorBrush brush)
        {
            return resourceCache.GetCachedOrCreateResource<ISolidColorBrush>(brush);
        }

        /// <summary>
        /// The DirectWrite text layout of a <see cref="TextLayout"/>, from the cache or made and
        /// cached.
        /// </summary>
        public static ITextLayout GetCachedOrCreateResource(this IResourceCache resourceCache, TextLayout textLayout)
        {
            return resourceCache.GetCachedOrCreateResource<ITextLayout>(textLayout);
        }
    }
}
