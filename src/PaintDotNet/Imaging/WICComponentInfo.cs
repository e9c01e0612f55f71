/*
 * Wraps a native IWICComponentInfo so callers can read a component's CLSID, type, signing status
 * and vendor GUID. Each property acquires a SelfHandle, asks the native object on every access
 * with no caching, throws on a failing HRESULT, and reinterprets the native value as the matching
 * managed type. TryCreate and TryCreateProxy return null when the object does not expose
 * IWICComponentInfo.
 */
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.HRESULTExtensions;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICComponentInfo>]
internal unsafe partial class WICComponentInfo
    : ComObjectRef, IImagingComponentInfo
{
    private string? author;
    private string? friendlyName;
    private string? specificationVersion;
    private string? version;

    public WICComponentInfo(IWICComponentInfo* pObject)
        : base((IUnknown*)pObject)
    {
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly WICComponentInfo self;

        /// <summary>
        /// This is a borrowed pointer with no AddRef, valid only while the handle keeps the wrapper
        /// alive.
        /// </summary>
        public IWICComponentInfo* pWICComponentInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICComponentInfo*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICComponentInfo self)
        {
            // Runs before any native access, so every property first goes through the wrapper's
            // disposed check.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <inheritdoc/>
    public ImagingComponentID ComponentID
    {
        get
        {
            using SelfHandle self = AcquireSelfHandle();
            Guid clsid;
            HRESULT hr = self.pWICComponentInfo->GetCLSID(&clsid);
            hr.ThrowOnError();
            // BitCast copies the 16 GUID bytes unchanged and requires ImagingComponentID to be
            // exactly the size of a Guid.
            return Unsafe.BitCast<Guid, ImagingComponentID>(clsid);
        }
    }

    /// <inheritdoc/>
    public ImagingComponentType ComponentType
    {
        get
        {
            using SelfHandle self = AcquireSelfHandle();
            WICComponentType type;
            HRESULT hr = self.pWICComponentInfo->GetComponentType(&type);
            hr.ThrowOnError();
            // A numeric cast keeps the native value as is, so the managed enum values must match
            // WIC's.
            return (ImagingComponentType)type;
        }
    }

    /// <inheritdoc/>
    public ImagingComponentSigning SigningStatus
    {
        get
        {
            using SelfHandle self = AcquireSelfHandle();
            uint signingStatus;
            HRESULT hr = self.pWICComponentInfo->GetSigningStatus(&signingStatus);
            hr.ThrowOnError();
            // The signing flags pass through as raw bits.
            return (ImagingComponentSigning)signingStatus;
        }
    }

    /// <inheritdoc/>
    public VendorID Vendor
    {
        get
        {
            using SelfHandle self = AcquireSelfHandle();
            Guid vendorGuid;
            HRESULT hr = self.pWICComponentInfo->GetVendorGUID(&vendorGuid);
            hr.ThrowOnError();
            return Unsafe.BitCast<Guid, VendorID>(vendorGuid);
        }
    }

    internal static WICComponentInfo Create(IWICComponentInfo* pObject) => new(pObject);

    internal static WICComponentInfo? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICComponentInfo> spObject = default;
        // On success, Create wraps the pointer, and afterward spObject's using releases the
        // QueryInterface reference.
        return pUnknown->QueryInterface(__uuidof<IWICComponentInfo>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static ComponentModel.IObjectRefProxy CreateProxy(ComponentModel.IObjectRef innerRef, IWICComponentInfo* pObject, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return new WICComponentInfoProxy(innerRef, pObject, proxyOptions);
    }

    internal static ComponentModel.IObjectRefProxy? TryCreateProxy(ComponentModel.IObjectRef innerRef, IUnknown* pUnknown, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICComponentInfo> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IWICComponentInfo>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }
}
