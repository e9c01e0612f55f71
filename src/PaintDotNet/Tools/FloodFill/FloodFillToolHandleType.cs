namespace PaintDotNet.Tools.FloodFill;

/// <summary>
/// What part of a flood fill tool's UI an element is: the canvas itself (a press there starts a
/// new fill), the handle at the fill's origin, or the handle that moves it.
/// </summary>
internal enum FloodFillToolHandleType
{
    None,
    Canvas,
    Origin,
    Move
}
