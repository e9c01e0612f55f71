namespace PaintDotNet.Tools.Move;

/// <summary>
/// Where the pixels a move carries come from: the active layer under the selection (moving what
/// is selected), or a bitmap the changes hold (a paste).
/// </summary>
internal enum MoveToolPixelSource
{
    Layer,
    Bitmap
}
