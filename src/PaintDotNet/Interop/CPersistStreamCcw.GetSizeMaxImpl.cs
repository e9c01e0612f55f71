using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

unsafe partial struct CPersistStreamCcw
{
    /// <summary>
    /// A null out pointer returns E_POINTER before the object is touched. The managed size is a
    /// signed byte count, written to the caller's unsigned 64-bit value; any exception is stored
    /// for the managed side and becomes its HRESULT.
    /// </summary>
    internal static HRESULT GetSizeMaxImpl<TSelf>(ref TSelf self, ULARGE_INTEGER* pcbSize)
        where TSelf : unmanaged, IComGetObject<IPersistStream>
    {
        if (pcbSize == null)
        {
            return HRESULT.E_POINTER;
        }

        try
        {
            *(ulong*)pcbSize = checked((ulong)self.GetObject().GetSizeMax());
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }
}
