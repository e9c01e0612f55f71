/*
 * Pointer device kinds whose values 1 to 5 match the Win32 POINTER_INPUT_TYPE PT_* constants.
 */
namespace PaintDotNet.Input
{
    internal enum PointerType
    {
        Pointer = 0x00000001,
        Touch = 0x00000002,
        Pen = 0x00000003,
        Mouse = 0x00000004,
        Touchpad = 0x00000005
    }
}
