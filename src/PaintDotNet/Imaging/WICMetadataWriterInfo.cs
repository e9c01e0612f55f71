/*
 * Wraps a WIC metadata writer info object, the descriptor of a metadata writer handler, so callers
 * can create a writer instance and read its header for a container format. Native calls go through
 * a SelfHandle that checks for disposal and keeps the wrapper alive. The created writer is
 * returned as a managed IMetadataWriter reference. As in the other WIC wrappers, static factories
 * wrap a raw pointer or query an IUnknown, returning null on failure.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

#pragma warning disable CA1416 // handles supported OSes

[ComObjectRefImpl<IWICMetadataWriterInfo>]
internal partial class WICMetadataWriterInfo
    : WICMetadataHandlerInfo,
      IMetadataWriterInfo
{
    /// <summary>
    /// Writer info extends WIC's handler info interface, so the pointer is handed to the base class
    /// as handler info.
    /// </summary>
    public unsafe WICMetadataWriterInfo(IWICMetadataWriterInfo* pObject)
        : base((IWICMetadataHandlerInfo*)pObject)
    {
    }

    /// <summary>
    /// A failing native call throws. On success the new writer pointer is wrapped through
    /// ComObjectRef.CreateRef, and NotNull rejects a null result. The local ComPtr is released when
    /// the method returns.
    /// </summary>
    public unsafe IMetadataWriter CreateInstance()
    {
        using SelfHandle h = AcquireSelfHandle();

        using ComPtr<IWICMetadataWriter> pMetadataWriter = default;
        h.pWICMetadataWriterInfo->CreateInstance(pMetadataWriter.GetAddressOf()).ThrowOnError();

        return ComObjectRef.CreateRef<IMetadataWriter>(pMetadataWriter).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    /// <summary>
    /// Wraps an existing writer-info pointer directly, with no interface query.
    /// </summary>
    internal static unsafe WICMetadataWriterInfo Create(IWICMetadataWriterInfo* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support the writer info interface.
    /// </summary>
    internal static unsafe WICMetadataWriterInfo? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICMetadataWriterInfo> pMetadataWriterInfo = default;

        HRESULT hr = pUnknown->QueryInterface(
            __uuidof<IWICMetadataWriterInfo>(),
            (void**)pMetadataWriterInfo.GetAddressOf());

        return
            hr.SUCCEEDED
            ? Create(pMetadataWriterInfo.Get())
            : null;
    }

    /// <summary>
    /// Builds a proxy pairing innerRef with the writer-info pointer.
    /// </summary>
    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICMetadataWriterInfo* pObject,
        ObjectRefProxyOptions proxyOptions) =>
        new Proxies.WICMetadataWriterInfoProxy(innerRef, pObject, proxyOptions);

    /// <summary>
    /// Same query as TryCreate, but the result is wrapped as a proxy.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICMetadataWriterInfo> pMetadataWriterInfo = default;

        HRESULT hr = pUnknown->QueryInterface(
            __uuidof<IWICMetadataWriterInfo>(),
            (void**)pMetadataWriterInfo.GetAddressOf());

        return
            hr.SUCCEEDED
            ? CreateProxy(innerRef, pMetadataWriterInfo.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Explicit interface implementation that forwards to the inherited GetHeader and passes the
    /// container format by reference.
    /// </summary>
    MetadataHeader IMetadataWriterInfo.GetHeader(in ContainerFormat containerFormat)
    {
        return GetHeader(in containerFormat);
    }

    /// <summary>
    /// Stack-only handle: it checks disposal on creation and keeps the wrapper alive until Dispose,
    /// because the pointer it exposes is not AddRef'd.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataWriterInfo self;

        public unsafe IWICMetadataWriterInfo* pWICMetadataWriterInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataWriterInfo*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataWriterInfo self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(this.self);
    }
}
