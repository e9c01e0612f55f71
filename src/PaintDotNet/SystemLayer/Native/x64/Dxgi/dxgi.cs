using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;


namespace PaintDotNet.SystemLayer.Native.x64.Dxgi
{
    /// <summary>
    /// Defines the Dxgi class.
    /// </summary>
    public static partial class Dxgi
    {
        /// <summary>
        /// Handle of the loaded DXGI library.
        /// </summary>
        private static unsafe HINSTANCE__* s_hDxgiDLL;
    }
}
