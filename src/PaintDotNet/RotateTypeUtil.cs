/*
 * Maps a rotation type to the one that turns the opposite way.
 */
#pragma warning disable format

using PaintDotNet.Imaging;

namespace PaintDotNet
{
    internal static class RotateTypeUtil
    {
        /// <summary>
        /// Only the two 90-degree turns swap; the discard arm returns every other value unchanged.
        /// </summary>
        public static RotateType ReverseDirection(RotateType rotateType) => rotateType switch
        {
            RotateType.CounterClockwise90 => RotateType.Clockwise90,
            RotateType.Clockwise90 => RotateType.CounterClockwise90,
            _ => rotateType,
        };
    }
}
