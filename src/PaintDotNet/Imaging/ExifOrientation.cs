namespace PaintDotNet.Imaging;

/// <summary>
/// The values of the EXIF Orientation tag (0x0112): where the stored image's first row and first
/// column lie when it is shown upright. 0 is not a valid orientation.
/// </summary>
public enum ExifOrientation : ushort
{
    /// <summary>Row 0 at the top, column 0 at the left: shown as stored.</summary>
    TopLeft = 1,

    /// <summary>The name the EXIF tag gives to <see cref="TopLeft"/>.</summary>
    Horizontal = TopLeft,

    /// <summary>Row 0 at the top, column 0 at the right: mirrored horizontally.</summary>
    TopRight = 2,

    /// <summary>Row 0 at the bottom, column 0 at the right: rotated by 180 degrees.</summary>
    BottomRight = 3,

    /// <summary>Row 0 at the bottom, column 0 at the left: mirrored vertically.</summary>
    BottomLeft = 4,

    /// <summary>Row 0 at the left, column 0 at the top: mirrored horizontally and rotated by 270 degrees clockwise.</summary>
    LeftTop = 5,

    /// <summary>Row 0 at the right, column 0 at the top: rotated by 90 degrees clockwise.</summary>
    RightTop = 6,

    /// <summary>Row 0 at the right, column 0 at the bottom: mirrored horizontally and rotated by 90 degrees clockwise.</summary>
    RightBottom = 7,

    /// <summary>Row 0 at the left, column 0 at the bottom: rotated by 270 degrees clockwise.</summary>
    LeftBottom = 8,
}
