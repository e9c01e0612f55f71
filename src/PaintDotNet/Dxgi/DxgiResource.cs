/*
 * Wraps a native IDXGIResource pointer on top of the DxgiDeviceSubObject wrapper and adds no
 * members beyond creation and pointer access. SelfHandle is how code in this class or a subclass
 * reaches the native interface: it checks the wrapper is not disposed, exposes the pointer without
 * adding a reference, and keeps the wrapper alive until disposed. The static factories build the
 * wrapper or a proxy from a typed pointer, or probe any IUnknown with QueryInterface and return
 * null when the interface is missing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IDXGIResource>]
internal class DxgiResource
    : DxgiDeviceSubObject
    , IDxgiResource
{
    public unsafe DxgiResource(IDXGIResource* pObject)
        : base((IDXGIDeviceSubObject*)pObject)
    {
    }

    #region Helpers

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe DxgiResource Create(IDXGIResource* pObject) => new(pObject);

    /// <summary>
    /// Disposing ptr releases the QueryInterface reference when the method returns, whether or not
    /// a wrapper was created.
    /// </summary>
    internal static unsafe DxgiResource? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIResource> ptr = default;

        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIResource>(), (void**)ptr.GetAddressOf()).SUCCEEDED
            ? Create(ptr.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGIResource* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiResourceProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIResource> ptr = default;

        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIResource>(), (void**)ptr.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, ptr.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiResource self;

        public unsafe IDXGIResource* pDXGIResource
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIResource*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiResource self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    #endregion
}
