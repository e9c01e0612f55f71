using TerraFX.Interop.Windows;

namespace PaintDotNet.Native.LibJpeg;

internal static partial class LibJpegMethods
{
    /// <summary>
    /// Installs InternalReadCallback as libjpeg's source, with pUserData (the context's handle to
    /// the managed read callback) as its user data.
    /// </summary>
    private static unsafe HRESULT SetSourceFnCore(nint cinfoPtr, void* pUserData)
    {
        return NativeMethods.libjpeg_set_source_fn(cinfoPtr, &InternalReadCallback, pUserData);
    }

    /// <summary>
    /// The write counterpart of SetSourceFnCore: installs InternalWriteCallback as libjpeg's
    /// destination.
    /// </summary>
    private static unsafe HRESULT SetDestinationFnCore(nint cinfoPtr, void* pUserData)
    {
        return NativeMethods.libjpeg_set_destination_fn(cinfoPtr, &InternalWriteCallback, pUserData);
    }
}
