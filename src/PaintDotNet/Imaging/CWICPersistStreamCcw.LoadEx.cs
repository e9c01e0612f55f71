using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

unsafe partial struct CWICPersistStreamCcw
{
    /// <summary>
    /// Like SaveEx: a null stream is rejected before any managed work; a null vendor means no
    /// preferred handler vendor, and the options pass through as MetadataPersistOptions.
    /// </summary>
    public HRESULT LoadEx(
        IStream* pIStream,
        Guid* pguidPreferredVendor,
        uint dwPersistOptions)
    {
        if (pIStream == null)
        {
            return E.E_POINTER;
        }

        try
        {
            using ComStream stream = new(pIStream);
            VendorID? preferredVendor = pguidPreferredVendor != null ? (VendorID)(*pguidPreferredVendor) : null;

            GetObject().LoadEx(
                stream,
                in preferredVendor,
                (MetadataPersistOptions)dwPersistOptions);

            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }
}
