/*
 * Shared private static slot for a locked bitmap of ColorPbgra32 pixels; it is nullable, so it may
 * be unset.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1
{
    public static partial class DeviceContextExtensions
    {
        private static ILockedBitmap<ColorPbgra32>? focusBitmap;
    }
}
