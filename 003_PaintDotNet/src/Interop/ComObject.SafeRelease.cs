using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static partial class ComObject
{
    /// <summary>
    /// Releases the interface the field holds, if any, and clears the field first, so a second
    /// call (or a call during the release) finds null.
    /// </summary>
    public static unsafe void SafeRelease<T>(ref T* pObject)
        where T : unmanaged, IUnknown.Interface
    {
        T* p = pObject;
        pObject = null;
        if (p != null)
        {
            p->Release();
        }
    }
}
