using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

unsafe partial struct CWICMetadataQueryReaderCcw
{
    /// <summary>
    /// The format of the metadata block the query reader reads, which is the container of its items. Shared with the wrappers of the derived interfaces; a null out pointer or an
    /// exception becomes the returned HRESULT, the exception being kept for the managed caller.
    /// </summary>
    internal static HRESULT GetContainerFormatImpl<TSelf>(ref TSelf self, Guid* pguidContainerFormat)
        where TSelf : unmanaged, IComGetObject<IMetadataQueryReader>
    {
        try
        {
            Validate.IsNotNull(pguidContainerFormat);
            *pguidContainerFormat = (Guid)self.GetObject().MetadataFormat;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
