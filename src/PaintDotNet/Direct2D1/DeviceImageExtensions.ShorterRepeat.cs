/*
 * Extension shortcuts that ask a device context for an image's local or world bounds by forwarding
 * to the context's own methods.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    internal static class DeviceImageExtensions 
    {
        public static RectFloat GetLocalBounds(this IDeviceImage image, IDeviceContext deviceContext) 
            => deviceContext.GetImageLocalBounds(image);

        public static RectFloat GetWorldBounds(this IDeviceImage image, IDeviceContext deviceContext) 
            => deviceContext.GetImageWorldBounds(image);
    }
}
