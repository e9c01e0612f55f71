/*
 * Maps each EffectRenderingSchedule value onto the BitmapEffectRenderingSchedule used for bitmap
 * effects. None stays None, Auto becomes horizontal strips, and every tile or GPU variant listed
 * becomes square tiles. Any other value throws an invalid-enum exception.
 */
namespace PaintDotNet.Effects;

internal static class EffectRenderingScheduleExtensions
{
    public static BitmapEffectRenderingSchedule GetV5Schedule(this EffectRenderingSchedule schedule)
    {
        return schedule switch
        {
            EffectRenderingSchedule.None => BitmapEffectRenderingSchedule.None,
            EffectRenderingSchedule.Auto
                => BitmapEffectRenderingSchedule.HorizontalStrips,
            EffectRenderingSchedule.AutoTile or EffectRenderingSchedule.AutoGpu
                or EffectRenderingSchedule.AutoGpuTile256 or EffectRenderingSchedule.AutoGpuTile128
                or EffectRenderingSchedule.AutoGpu256K or EffectRenderingSchedule.AutoGpu1M
                or EffectRenderingSchedule.AutoGpu4M or EffectRenderingSchedule.AutoGpu16M
                => BitmapEffectRenderingSchedule.SquareTiles,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(schedule, nameof(schedule))
        };
    }
}
