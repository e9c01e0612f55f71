/*
 * Holds a static module handle slot for the Direct2D DLL.
 */
namespace PaintDotNet.SystemLayer.Native.x86.Direct2D1
{
    public static class D2D
    {
        private static unsafe HINSTANCE__* s_hD2D1DLL;
    }
}
