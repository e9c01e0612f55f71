using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

partial class WICMetadataQueryReader
{
    /// <summary>
    /// The location is asked for once (its length, then the text) and kept in the location field,
    /// because a query reader's location never changes.
    /// </summary>
    public unsafe string Location
    {
        get
        {
            if (this.location is null)
            {
                using SelfHandle handle = AcquireSelfHandle();
                using var exceptionTunnel = new ExceptionTunnel();

                // The length includes the terminating null.
                uint length;
                HRESULT hr = handle.pWICMetadataQueryReader->GetLocation(0, null, &length);
                exceptionTunnel.ThrowOnError(hr);

                char[] buffer = new char[length];
                fixed (char* pBuffer = buffer)
                {
                    hr = handle.pWICMetadataQueryReader->GetLocation(length, pBuffer, &length);
                    exceptionTunnel.ThrowOnError(hr);
                }

                this.location = new string(buffer, 0, (int)(length > 0 ? length - 1 : 0));
            }

            return this.location;
        }
    }

    /// <summary>
    /// A missing item (WINCODEC_ERR_PROPERTYNOTFOUND) gives false; any other failure throws. A
    /// nested metadata block comes back as the writer or reader view, as in WICMetadataReader.
    /// </summary>
    public unsafe bool TryGetMetadataByName(string name, [MaybeNullWhen(false)] out object value)
    {
        using SelfHandle handle = AcquireSelfHandle();
        using var propValueNative = new CComPropVariant();
        using var exceptionTunnel = new ExceptionTunnel();

        HRESULT hr;
        fixed (char* pName = name)
        {
            hr = handle.pWICMetadataQueryReader->GetMetadataByName(pName, &propValueNative.value);
        }

        if (hr.Value == WINCODEC_ERR.WINCODEC_ERR_PROPERTYNOTFOUND)
        {
            value = null;
            return false;
        }

        exceptionTunnel.ThrowOnError(hr);

        object? result = VariantConverter.FromNative(&propValueNative.value);
        WIC.TryUpcastValueRefInPlace<IMetadataQueryWriter>(ref result);
        WIC.TryUpcastValueRefInPlace<IMetadataQueryReader>(ref result);
        value = result!;
        return true;
    }
}
