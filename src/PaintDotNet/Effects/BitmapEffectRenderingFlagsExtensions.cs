/*
 * Maps bitmap effect rendering flags to the allocation option used for renderer buffers.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
    internal static class BitmapEffectRenderingFlagsExtensions
    {
        public static BitmapAllocationOptions GetBitmapAllocationOptions(this BitmapEffectRenderingFlags flags)
        {
            // Right now the only renderer buffer alloc option is (not) UninitializedOutputBuffer
            if (flags.HasFlag(BitmapEffectRenderingFlags.UninitializedOutputBuffer))
            {
                return BitmapAllocationOptions.Uninitialized;
            }
            else
            {
                // Reached for any flag set without UninitializedOutputBuffer, including no flags
                // at all.
                return BitmapAllocationOptions.Default;
            }
        }
    }
}
