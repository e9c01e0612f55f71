using TerraFX.Interop.Windows;

namespace PaintDotNet.Native.LibPng;

internal static partial class LibPngMethods
{
    /// <summary>
    /// Installs InternalIOCallback as libpng's write function, with pUserData (the context's
    /// handle to the managed callback) as its I/O pointer.
    /// </summary>
    private static unsafe HRESULT SetWriteFnCore(nint pngStructPtr, void* pUserData)
    {
        return NativeMethods.libpng_set_write_fn(pngStructPtr, &InternalIOCallback, pUserData);
    }

    /// <summary>
    /// The read counterpart of SetWriteFnCore.
    /// </summary>
    private static unsafe HRESULT SetReadFnCore(nint pngStructPtr, void* pUserData)
    {
        return NativeMethods.libpng_set_read_fn(pngStructPtr, &InternalIOCallback, pUserData);
    }
}
