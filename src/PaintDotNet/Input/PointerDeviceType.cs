/*
 * Kinds of pointer hardware, numbered from 1, so the value 0 names no member.
 */
namespace PaintDotNet.Input
{
    internal enum PointerDeviceType
    {
        IntegratedPen = 1,
        ExternalPen = 2,
        Touch = 3,
        Touchpad = 4,
    }
}
