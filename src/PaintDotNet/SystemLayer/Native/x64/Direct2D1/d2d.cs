using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;


namespace PaintDotNet.SystemLayer.Native.x64.Direct2D1
{
    /// <summary>
    /// Defines the d2d class.
    /// </summary>
    public static class D2D
    {
        /// <summary>
        /// Handle of the loaded Direct2D library.
        /// </summary>
        private static unsafe HINSTANCE__* s_hD2D1DLL;
    }
}
