using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

unsafe partial struct CWICMetadataReaderCcw
{
    /// <summary>
    /// The metadata format the reader reads. Shared with the wrappers of the derived interfaces; a null out pointer or an
    /// exception becomes the returned HRESULT, the exception being kept for the managed caller.
    /// </summary>
    internal static HRESULT GetMetadataFormatImpl<TSelf>(ref TSelf self, Guid* pguidMetadataFormat)
        where TSelf : unmanaged, IComGetObject<IMetadataReader>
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

    /// <summary>
    /// Empties an out PROPVARIANT before anything is written to it, so that a failure leaves
    /// nothing for the caller to free; a null pointer (an output the caller did not ask for) is
    /// skipped.
    /// </summary>
    internal static void InitOut(PROPVARIANT* pPropVariant)
    {
        if (pPropVariant != null)
        {
            *pPropVariant = default;
        }
    }
}
