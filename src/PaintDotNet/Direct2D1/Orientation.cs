/*
 * Image orientations numbered 1 to 8, each naming a rotation and an optional flip. There is no
 * zero member, so default(Orientation) is not a named value.
 */
namespace PaintDotNet.Direct2D1
{
    public enum Orientation
        : int
    {
        Default = 1,
        FlipHorizontal = 2,
        RotateClockwise180 = 3,
        RotateClockwise180FlipHorizontal = 4,
        RotateClockwise90FlipHorizontal = 5,
        RotateClockwise270 = 6,
        RotateClockwise270FlipHorizontal = 7,
        RotateClockwise90 = 8,
    }
}
