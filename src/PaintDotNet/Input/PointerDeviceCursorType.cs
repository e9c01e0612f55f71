/*
 * Which end of a pen is in use: tip, eraser, or unknown (0).
 */
namespace PaintDotNet.Input
{
    internal enum PointerDeviceCursorType
    {
        Unknown = 0,
        Tip = 1,
        Eraser = 2
    }
}
