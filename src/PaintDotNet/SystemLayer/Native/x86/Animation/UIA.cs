/*
 * Declares the UIA static class, whose static constructor has an empty body.
 */
using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;



namespace PaintDotNet.SystemLayer.Native.x86.Animation
{
    public static class UIA
    {

        static UIA()
        {
        }
    }
}
