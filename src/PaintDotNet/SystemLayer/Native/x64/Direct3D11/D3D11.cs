/*
 * Declares a static class that keeps the module handle of the Direct3D 11 library.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;


namespace PaintDotNet.SystemLayer.Native.x64.Direct3D11
{
    /// <summary>
    /// Defines the d3d11 class.
    /// </summary>
    public static class D3D11
    {
        private static unsafe HINSTANCE__* s_hD3D11DLL;
    }
}
