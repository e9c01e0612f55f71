/*
 * Translates the bitmap effect rendering schedule into its classic EffectRenderingSchedule
 * counterpart.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
    internal static class BitmapEffectRenderingScheduleExtensions
    {
        public static EffectRenderingSchedule GetClassicSchedule(this BitmapEffectRenderingSchedule schedule)
        {
            switch (schedule)
            {
                case BitmapEffectRenderingSchedule.None:
                    return EffectRenderingSchedule.None;

                case BitmapEffectRenderingSchedule.HorizontalStrips:
                    // Horizontal strips become the small-strip variant.
                    return EffectRenderingSchedule.SmallHorizontalStrips;

                case BitmapEffectRenderingSchedule.SquareTiles:
                    return EffectRenderingSchedule.DefaultTilesForCpuRendering;

                // Unlisted values, such as undefined enum numbers, map to None.
                default:
                    return EffectRenderingSchedule.None;
            }
        }
    }
}
