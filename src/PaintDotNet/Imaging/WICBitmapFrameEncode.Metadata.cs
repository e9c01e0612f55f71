using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

internal partial class WICBitmapFrameEncode
{
    /// <summary>
    /// The frame's metadata writer, made on first use and kept until the frame is disposed. A
    /// format without frame-level metadata gives null (and the null is kept), as the encoder's own
    /// Metadata does.
    /// </summary>
    public unsafe IMetadataQueryWriter? Metadata
    {
        get
        {
            using var @this = this.AcquireSelfHandle();

            if (this.metadata == null)
            {
                using var spMetadata = default(ComPtr<IWICMetadataQueryWriter>);
                var hr = @this.pWICBitmapFrameEncode->GetMetadataQueryWriter(spMetadata.GetAddressOf());
                if (hr != WINCODEC_ERR_UNSUPPORTEDOPERATION && hr != E_NOTIMPL)
                {
                    hr.ThrowOnError();
                    this.metadata = ComObjectRef.CreateRef<IMetadataQueryWriter>(spMetadata.Get());
                }
                else
                {
                    this.metadata = null;
                }
            }

            return this.metadata;
        }
    }
}
