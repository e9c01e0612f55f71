/*
 * Holds a static module handle slot for the DXGI library.
 */
using System.Runtime.Versioning;

namespace PaintDotNet.SystemLayer.Native.x86.Dxgi
{
    public static partial class Dxgi
    {
        private static unsafe HINSTANCE__* s_hDxgiDLL;
    }
}
