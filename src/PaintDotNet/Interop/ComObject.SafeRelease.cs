using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

internal static partial class ComObject
{
    /// <summary>
    /// Releases the interface the field holds, if any, and clears the field first, so a second
    /// call (or a call during the release) finds null. Returns the count Release gives, or 0 when
    /// the field held nothing.
    /// </summary>
    public static unsafe uint SafeRelease<T>(ref T* pObject)
        where T : unmanaged, IUnknown.Interface
    {
        T* p = pObject;
        pObject = null;
        if (p != null)
        {
            return p->Release();
        }

        return 0;
    }
}
