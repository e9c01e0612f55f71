/*
 * Wraps a native WIC metadata query reader so managed code can read its container format and
 * enumerate its query names. Each member first takes a SelfHandle. The handle checks that the
 * wrapper is not disposed and exposes the raw interface pointer without adding a reference. The
 * member then makes one native call and turns a failing HRESULT into an exception. Create and
 * TryCreate build plain wrappers, and CreateProxy and TryCreateProxy build proxies around an
 * existing inner reference; both Try variants use QueryInterface and return null when the object
 * lacks the interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICMetadataQueryReader>]
internal partial class WICMetadataQueryReader
    : ComObjectRef,
      IMetadataQueryReader
{
    public unsafe WICMetadataQueryReader(IWICMetadataQueryReader* pObject)
        : base((IUnknown*)pObject)
    {
    }

    private string? location;

    public unsafe MetadataFormat MetadataFormat
    {
        get
        {
            using SelfHandle handle = AcquireSelfHandle();

            Guid result;

            using var exceptionTunnel = new ExceptionTunnel();

            // The container format GUID is written into the local result. Unsafe.BitCast below
            // then reinterprets its bits as MetadataFormat, which requires both types to be the
            // same size.
            HRESULT hr = handle.pWICMetadataQueryReader->GetContainerFormat(&result);
            exceptionTunnel.ThrowOnError(hr);

            return Unsafe.BitCast<Guid, MetadataFormat>(result);
        }
    }

    public unsafe IEnumerator<string> GetNamesEnumerator()
    {
        using SelfHandle handle = AcquireSelfHandle();

        using var spStringEnumerator = default(ComPtr<IEnumString>);
        using var exceptionTunnel = new ExceptionTunnel();

        HRESULT hr = handle.pWICMetadataQueryReader->GetEnumerator(spStringEnumerator.GetAddressOf());
        exceptionTunnel.ThrowOnError(hr);

        // The local ComPtr releases its own reference when this method returns, after the pointer
        // has been handed to StringEnumerator.
        return new StringEnumerator(spStringEnumerator);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe WICMetadataQueryReader Create(IWICMetadataQueryReader* pObject)
    {
        return new WICMetadataQueryReader(pObject);
    }

    internal static unsafe WICMetadataQueryReader? TryCreate(IUnknown* pUnknown)
    {
        using var spObject = default(ComPtr<IWICMetadataQueryReader>);
        // pUnknown must not be null. On success QueryInterface stores an added reference in
        // spObject, and the using releases that reference on return whichever branch is taken.
        return pUnknown->QueryInterface(__uuidof<IWICMetadataQueryReader>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICMetadataQueryReader* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICMetadataQueryReaderProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spObject = default(ComPtr<IWICMetadataQueryReader>);
        return pUnknown->QueryInterface(__uuidof<IWICMetadataQueryReader>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject, proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataQueryReader self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataQueryReader self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe IWICMetadataQueryReader* pWICMetadataQueryReader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataQueryReader*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the handle is disposed, so it cannot be collected
            // while the pointer taken without AddRef is still in use.
            GC.KeepAlive(self);
        }
    }
}
