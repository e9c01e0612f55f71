/*
 * Wraps a native WIC metadata reader info object, which can create new metadata readers and test
 * whether a stream matches a container format's pattern. It derives from the handler info wrapper
 * and routes each call through a SelfHandle. The handle rejects a disposed wrapper and supplies
 * the raw interface pointer. The explicit IMetadataReaderInfo members forward to the class's own
 * GetPatterns and MatchesPattern. MatchesPattern adapts a managed Stream to a native IStream for
 * the duration of the call.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICMetadataReaderInfo>]
internal partial class WICMetadataReaderInfo
    : WICMetadataHandlerInfo,
      IMetadataReaderInfo
{
    IReadOnlyList<MetadataPattern> IMetadataReaderInfo.GetPatterns(in ContainerFormat containerFormat)
    {
        return GetPatterns(in containerFormat);
    }

    bool IMetadataReaderInfo.MatchesPattern(in ContainerFormat containerFormat, Stream stream)
    {
        return MatchesPattern(in containerFormat, stream);
    }

    public unsafe WICMetadataReaderInfo(IWICMetadataReaderInfo* pObject)
        : base((IWICMetadataHandlerInfo*)pObject)
    {
    }

    public unsafe IMetadataReader CreateInstance()
    {
        using SelfHandle handle = AcquireSelfHandle();

        using var spReader = default(ComPtr<IWICMetadataReader>);
        HRESULT hr = handle.pWICMetadataReaderInfo->CreateInstance(spReader.GetAddressOf());
        hr.ThrowOnError();

        // CreateRef wraps the new native reader; the local ComPtr's reference is released when the
        // method returns.
        return ComObjectRef.CreateRef<IMetadataReader>(spReader).NotNull();
    }

    public unsafe bool MatchesPattern(in ContainerFormat containerFormat, Stream stream)
    {
        using SelfHandle handle = AcquireSelfHandle();

        // spStream is not a using declaration, because that would make it read-only and its
        // address could not be taken below. Instead it is disposed in the finally block, which
        // also runs when a step throws.
        ComPtr<IStream> spStream = default;
        try
        {
            ComObject.GetIUnknown<IStream>(stream, &spStream).ThrowOnError();

            BOOL result;

            // containerFormat is an in parameter, which is a reference and must be pinned before
            // its address is passed; the pinned address is then reinterpreted as a Guid pointer.
            fixed (ContainerFormat* pContainerFormat = &containerFormat)
            {
                HRESULT hr = handle.pWICMetadataReaderInfo->MatchesPattern((Guid*)pContainerFormat, spStream, &result);
                hr.ThrowOnError();
            }

            // The native BOOL converts to bool, with any nonzero value meaning a match.
            return result;
        }
        finally
        {
            spStream.Dispose();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe WICMetadataReaderInfo Create(IWICMetadataReaderInfo* pObject)
    {
        return new WICMetadataReaderInfo(pObject);
    }

    internal static new unsafe WICMetadataReaderInfo? TryCreate(IUnknown* pUnknown)
    {
        using var spObject = default(ComPtr<IWICMetadataReaderInfo>);
        // Queries for the reader info interface specifically, so a handler info object that is not
        // a reader info gives null.
        return pUnknown->QueryInterface(__uuidof<IWICMetadataReaderInfo>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICMetadataReaderInfo* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICMetadataReaderInfoProxy(innerRef, pObject, proxyOptions);
    }

    internal static new unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spObject = default(ComPtr<IWICMetadataReaderInfo>);
        return pUnknown->QueryInterface(__uuidof<IWICMetadataReaderInfo>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject, proxyOptions)
            : null;
    }

    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataReaderInfo self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataReaderInfo self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe IWICMetadataReaderInfo* pWICMetadataReaderInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataReaderInfo*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }
}
