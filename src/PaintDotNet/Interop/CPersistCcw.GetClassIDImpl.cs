using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

unsafe partial struct CPersistCcw
{
    /// <summary>
    /// Shared so that the wrappers of interfaces derived from IPersist can reuse it. A null out
    /// pointer returns E_POINTER before the object is touched; any exception is stored for the
    /// managed side and becomes its HRESULT.
    /// </summary>
    internal static HRESULT GetClassIDImpl<TSelf>(ref TSelf self, Guid* pClassID)
        where TSelf : unmanaged, IComGetObject<IPersist>
    {
        if (pClassID == null)
        {
            return HRESULT.E_POINTER;
        }

        try
        {
            *pClassID = self.GetObject().ClassID;
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }
}
