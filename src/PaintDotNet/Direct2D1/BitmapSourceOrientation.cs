namespace PaintDotNet.Direct2D1;

/// <summary>
/// The flip and rotation that the bitmap source effect applies (the EXIF orientations); the values are those of <c>D2D1_BITMAPSOURCE_ORIENTATION</c>.
/// </summary>
public enum BitmapSourceOrientation
{
    Default = 1,
    FlipHorizontal = 2,
    RotateClockwise180 = 3,
    RotateClockwise180FlipHorizontal = 4,
    RotateClockwise270FlipHorizontal = 5,
    RotateClockwise90 = 6,
    RotateClockwise90FlipHorizontal = 7,
    RotateClockwise270 = 8,
}
