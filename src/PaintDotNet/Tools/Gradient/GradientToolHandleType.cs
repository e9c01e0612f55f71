namespace PaintDotNet.Tools.Gradient;

/// <summary>
/// What part of the gradient tool's UI an element is: the canvas itself (a press there starts a
/// new gradient), the handle at the start or the end point, or the handle that moves both.
/// </summary>
internal enum GradientToolHandleType
{
    None,
    Canvas,
    Start,
    End,
    Move
}
