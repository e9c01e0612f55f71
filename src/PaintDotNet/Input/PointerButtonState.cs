/*
 * Button state in which None aliases Released. Because Pressed is 0, default(PointerButtonState)
 * is Pressed.
 */
namespace PaintDotNet.Input
{
    internal enum PointerButtonState
    {
        Pressed,
        Released,
        None = Released
    }
}
