using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

partial class WICMetadataQueryWriter
{
    /// <summary>
    /// Gives false when there is no item at that path (WINCODEC_ERR_PROPERTYNOTFOUND, the code
    /// CWICMetadataQueryWriterCcw returns for false); any other failure throws.
    /// </summary>
    public unsafe bool RemoveMetadataByName(string name)
    {
        using SelfHandle handle = AcquireSelfHandle();
        using var exceptionTunnel = new ExceptionTunnel();

        HRESULT hr;
        fixed (char* pName = name)
        {
            hr = handle.pWICMetadataQueryWriter->RemoveMetadataByName(pName);
        }

        if (hr.Value == WINCODEC_ERR.WINCODEC_ERR_PROPERTYNOTFOUND)
        {
            return false;
        }

        exceptionTunnel.ThrowOnError(hr);
        return true;
    }
}
