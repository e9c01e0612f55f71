/*
 * Maps a rotation to the opposite direction: the clockwise and counterclockwise 90-degree values
 * swap, and any other value is returned unchanged.
 */
namespace PaintDotNet.Imaging
{
    internal static class RotateTypeUtil
    {
        public static RotateType ReverseDirection(RotateType rotateType)
        {
            return rotateType switch
            {
                RotateType.CounterClockwise90 => RotateType.Clockwise90,
                RotateType.Clockwise90 => RotateType.CounterClockwise90,
                _ => rotateType,
            };
        }
    }
}
