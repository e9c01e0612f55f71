/*
 * Button transitions stored as an unsigned 32-bit enum. None comes first, then a pressed/released
 * pair for each of five buttons, numbered 0 to 10.
 */
namespace PaintDotNet.Input
{
    internal enum PointerButtonChangeType : uint
    {
        None,
        LeftButtonPressed,
        LeftButtonReleased,
        RightButtonPressed,
        RightButtonReleased,
        MiddleButtonPressed,
        MiddleButtonReleased,
        XButton1Pressed,
        XButton1Released,
        XButton2Pressed,
        XButton2Released
    }
}
