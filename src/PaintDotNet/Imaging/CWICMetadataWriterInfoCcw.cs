/*
 * Exposes a managed IMetadataWriterInfo object to native WIC code as a COM-callable
 * IWICMetadataWriterInfo. Most methods forward to shared helpers in CWICComponentInfoCcw and
 * CWICMetadataHandlerInfoCcw, passing this struct by ref so the helpers can reach the wrapped
 * object. GetHeader and CreateInstance are implemented here. Both reach the managed object through
 * GetObject() and turn exceptions into HRESULTs. A module initializer registers the wrapper
 * factory with ComObject before any other code in the module runs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICMetadataWriterInfo, IMetadataWriterInfo>]
internal unsafe partial struct CWICMetadataWriterInfoCcw
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetComponentType(WICComponentType* pType) => CWICComponentInfoCcw.GetComponentTypeImpl(ref this, pType);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCLSID(Guid* pclsid) => CWICComponentInfoCcw.GetCLSIDImpl(ref this, pclsid);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSigningStatus(uint* pStatus) => CWICComponentInfoCcw.GetSigningStatusImpl(ref this, pStatus);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetAuthor(uint cchAuthor, char* wzAuthor, uint* pcchActual) => CWICComponentInfoCcw.GetAuthorImpl(ref this, cchAuthor, wzAuthor, pcchActual);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetVendorGUID(Guid* pguidVendor) => CWICComponentInfoCcw.GetVendorGUIDImpl(ref this, pguidVendor);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetVersion(uint cchVersion, char* wzVersion, uint* pcchActual) => CWICComponentInfoCcw.GetVersionImpl(ref this, cchVersion, wzVersion, pcchActual);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSpecVersion(uint cchSpecVersion, char* wzSpecVersion, uint* pcchActual) => CWICComponentInfoCcw.GetSpecVersionImpl(ref this, cchSpecVersion, wzSpecVersion, pcchActual);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetFriendlyName(uint cchFriendlyName, char* wzFriendlyName, uint* pcchActual) => CWICComponentInfoCcw.GetFriendlyNameImpl(ref this, cchFriendlyName, wzFriendlyName, pcchActual);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataFormat(Guid* pguidMetadataFormat) => CWICMetadataHandlerInfoCcw.GetMetadataFormatImpl(ref this, pguidMetadataFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetContainerFormats(uint cContainerFormats, Guid* pguidContainerFormats, uint* pcchActual) => CWICMetadataHandlerInfoCcw.GetContainerFormatsImpl(ref this, cContainerFormats, pguidContainerFormats, pcchActual);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDeviceManufacturer(uint cchDeviceManufacturer, char* wzDeviceManufacturer, uint* pcchActual) => CWICMetadataHandlerInfoCcw.GetDeviceManufacturerImpl(ref this, cchDeviceManufacturer, wzDeviceManufacturer, pcchActual);

    /// <summary>
    /// Unlike its neighbours, this forward passes no reference to this wrapper, only the caller's
    /// buffer arguments.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetDeviceModels(uint cchDeviceModels, char* wzDeviceModels, uint* pcchActual) => CWICMetadataHandlerInfoCcw.GetDeviceModelsImpl(cchDeviceModels, wzDeviceModels, pcchActual);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesRequireFullStream(BOOL* pfRequiresFullStream) => CWICMetadataHandlerInfoCcw.DoesRequireFullStreamImpl(ref this, pfRequiresFullStream);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesSupportPadding(BOOL* pfSupportsPadding) => CWICMetadataHandlerInfoCcw.DoesSupportPaddingImpl(ref this, pfSupportsPadding);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT DoesRequireFixedSize(BOOL* pfFixedSize) => CWICMetadataHandlerInfoCcw.DoesRequireFixedSizeImpl(ref this, pfFixedSize);

    /// <summary>
    /// Follows the two-call pattern: call with pHeader null to learn the size, then again with a
    /// buffer of cbSize bytes. The buffer holds a WICMetadataHeader followed directly by the header
    /// bytes, and pHeader-&gt;Header points into that same buffer. On 64-bit the struct is 32
    /// bytes, so a 10-byte header needs 42.
    /// </summary>
    public HRESULT GetHeader(Guid* guidContainerFormat, UInt32 cbSize, WICMetadataHeader* pHeader, uint* pcbActual)
    {
        // pHeader is not checked here because null is the legal way to ask for the size only.
        if (guidContainerFormat is null || pcbActual is null)
        {
            return E_INVALIDARG;
        }

        *pcbActual = 0;

        try
        {
            // Reinterprets the GUID pointer in place as a ContainerFormat rather than copying it.
            var gu = (ContainerFormat*)guidContainerFormat;
            MetadataHeader header = GetObject().GetHeader(in *gu);

            int headerByteCount = header.Header.Length;
            // Checked so an overflowing total throws an OverflowException, which the general catch
            // below turns into its HResult.
            uint totalByteCount = checked((uint)(sizeof(WICMetadataHeader) + headerByteCount));
            *pcbActual = totalByteCount;

            if (pHeader is null)
            {
                // Just want the length
                return S_OK;
            }
            else if (cbSize < totalByteCount)
            {
                // *pcbActual already holds the required size, so the caller can allocate that much
                // and retry.
                return WINCODEC_ERR_INSUFFICIENTBUFFER;
            }

            // Adding 1 to a WICMetadataHeader pointer advances by the whole struct, to the first
            // byte after it, where the header bytes go.
            byte* ptr = (byte*)(pHeader + 1);
            var span = new Span<byte>(ptr, headerByteCount);
            header.Header.Span.CopyTo(span);

            pHeader->Position.QuadPart = checked((ulong)header.Position);
            pHeader->Length = (uint)headerByteCount;
            pHeader->Header = ptr;
            // A missing DataOffset is encoded as all bits set, the largest ulong.
            pHeader->DataOffset.QuadPart = header.DataOffset is { } dataOffset ? checked((ulong)dataOffset) : unchecked((ulong)-1);

            return S_OK;
        }
        catch (ImagingComponentNotFoundException e)
        {
            // This exception's HResult is returned without being passed to ExceptionTunnel.
            return e.HResult;
        }
        catch (Exception e)
        {
            // Other exceptions are handed to ExceptionTunnel before their HResult is returned.
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    /// <summary>
    /// *ppIWriter is nulled first, so an exception from GetObject or CreateInstance leaves the out
    /// pointer null. The using disposes this method's managed reference once GetIUnknown has filled
    /// the out pointer.
    /// </summary>
    public HRESULT CreateInstance(IWICMetadataWriter** ppIWriter)
    {
        if (ppIWriter is null)
        {
            return E_POINTER;
        }

        *ppIWriter = null;

        try
        {
            using var writer = GetObject().CreateInstance();
            return ComObject.GetIUnknown(writer, ppIWriter);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    /// <summary>
    /// Runs when the module is loaded, so the factory is registered before any wrapper is
    /// requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        // Passed to the registration with the IWICMetadataWriterInfo IID, listing the two base
        // interfaces this struct also implements.
        Guid[] iids =
        [
            __uuidof<IWICMetadataHandlerInfo>(),
            __uuidof<IWICComponentInfo>()
        ];

        var iidsNative = (ReadOnlySpan<Guid>)iids;
        ComObject.RegisterCcwFactory<CWICMetadataWriterInfoCcw, IMetadataWriterInfo>(__uuidof<IWICMetadataWriterInfo>(), iidsNative);
    }
}
