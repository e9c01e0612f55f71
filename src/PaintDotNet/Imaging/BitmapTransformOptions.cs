using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// A rotation (clockwise, in quarter turns) optionally followed by a flip; values equal the native WICBitmapTransformOptions.
/// </summary>
[Flags]
public enum BitmapTransformOptions
{
    None = 0,
    Rotate0 = 0,
    Rotate90 = 0x1,
    Rotate180 = 0x2,
    Rotate270 = 0x3,
    FlipHorizontal = 0x8,
    FlipVertical = 0x10,
    Rotate90FlipHorizontal = Rotate90 | FlipHorizontal,
    Rotate270FlipHorizontal = Rotate270 | FlipHorizontal,
}
