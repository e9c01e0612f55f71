using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

unsafe partial struct CWICMetadataHandlerInfoCcw
{
    /// <summary>
    /// The metadata format the handler reads or writes. Shared with the wrappers of the derived interfaces; a null out pointer or an
    /// exception becomes the returned HRESULT, the exception being kept for the managed caller.
    /// </summary>
    internal static HRESULT GetMetadataFormatImpl<TSelf>(ref TSelf self, Guid* pguidMetadataFormat)
        where TSelf : unmanaged, IComGetObject<IMetadataHandlerInfo>
    {
        try
        {
            Validate.IsNotNull(pguidMetadataFormat);
            *pguidMetadataFormat = (Guid)self.GetObject().MetadataFormat;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
