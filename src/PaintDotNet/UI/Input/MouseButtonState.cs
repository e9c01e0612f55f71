/*
 * Whether a mouse button is down, with Released as the zero value.
 */
namespace PaintDotNet.UI.Input
{
    internal enum MouseButtonState
    {
        Released = 0,
        Pressed = 1
    }
}
