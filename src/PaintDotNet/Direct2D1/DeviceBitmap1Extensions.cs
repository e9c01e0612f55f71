/*
 * Maps a device bitmap and returns a scope wrapping it. UnsafeMap runs first, so if mapping
 * throws, no scope is created.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    internal static class DeviceBitmap1Extensions
    {
        public static MappedDeviceBitmap1Scope Map(this IDeviceBitmap1 bitmap, BitmapMapOptions options, out UnsafeMappedRect mappedRect)
        {
            mappedRect = bitmap.UnsafeMap(options);
            return new MappedDeviceBitmap1Scope(bitmap);
        }
    }
}
