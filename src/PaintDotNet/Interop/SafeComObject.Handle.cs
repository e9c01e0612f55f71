using System;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

public partial class SafeComObject
{
    /// <summary>
    /// Releases the one native reference this wrapper owns (only called when ownsHandle was true).
    /// </summary>
    protected override unsafe bool ReleaseHandle()
    {
        ((IUnknown*)this.handle)->Release();
        return true;
    }

    /// <summary>
    /// As IUnknown::QueryInterface on the wrapped object; on success *ppvObject holds a new
    /// reference that the caller releases. The handle is kept alive for the duration of the call.
    /// </summary>
    internal unsafe int QueryInterface(in Guid iid, void** ppvObject)
    {
        if (ppvObject == null)
        {
            return E_POINTER;
        }

        *ppvObject = null;

        bool addedRef = false;
        try
        {
            DangerousAddRef(ref addedRef);

            if (IsInvalid)
            {
                return E_POINTER;
            }

            fixed (Guid* pIID = &iid)
            {
                return ((IUnknown*)this.handle)->QueryInterface(pIID, ppvObject);
            }
        }
        finally
        {
            if (addedRef)
            {
                DangerousRelease();
            }
        }
    }
}
