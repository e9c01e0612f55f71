/*
 * Wraps a native Direct2D image source so managed code can offer its memory back and later try to
 * reclaim it. It also supplies factory methods that build the wrapper, or a proxy, either from a
 * typed pointer or by querying an IUnknown. Each instance call first takes a SelfHandle, which
 * calls VerifyNotDisposed and keeps the wrapper reachable until the native call returns.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <remarks>
/// Has <see cref="ComObjectRefImplAttribute{T}"/> for <see cref="ID2D1ImageSource"/>, and has
/// <see cref="Create(ID2D1ImageSource*)"/> and <see cref="TryCreate(IUnknown*)"/> functions.
/// </remarks>
[ComObjectRefImpl<ID2D1ImageSource>]
internal class D2D1ImageSource
    : D2D1Image
    , IImageSource
{
    public unsafe D2D1ImageSource(ID2D1ImageSource* pObject)
        : base((ID2D1Image*)(PID2D1ImageSource)pObject)
    {
    }

    public unsafe void OfferResources()
    {
        using SelfHandle self = AcquireSelfHandle();
        // ThrowOnError turns a failing HRESULT into an exception, so a failed offer is never
        // silently ignored.
        self.pD2D1ImageSource->OfferResources().ThrowOnError();
    }

    public unsafe bool TryReclaimResources()
    {
        using SelfHandle self = AcquireSelfHandle();
        BOOL success;
        (*self.pD2D1ImageSource).TryReclaimResources(&success).ThrowOnError();
        // The native call writes its flag into the local, and the method returns the negation, so
        // true here means the flag came back FALSE.
        return !(bool)success;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D2D1ImageSource Create(ID2D1ImageSource* pObject) => new(pObject);

    internal static unsafe D2D1ImageSource? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1ImageSource> pD2D1ImageSource = default;
        // A failed QueryInterface yields null rather than an exception; the ComPtr's reference is
        // released when the using ends, after Create has already run.
        return pUnknown->QueryInterface(__uuidof<ID2D1ImageSource>(), (void**)pD2D1ImageSource.GetAddressOf()).SUCCEEDED
            ? Create(pD2D1ImageSource.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        ID2D1ImageSource* pObject,
        ObjectRefProxyOptions proxyOptions) => new D2D1ImageSourceProxy(innerRef, pObject, proxyOptions);

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1ImageSource> pD2D1ImageSource = default;
        return pUnknown->QueryInterface(__uuidof<ID2D1ImageSource>(), (void**)pD2D1ImageSource.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pD2D1ImageSource.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1ImageSource self;
        public unsafe ID2D1ImageSource* pD2D1ImageSource
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1ImageSource*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1ImageSource self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
