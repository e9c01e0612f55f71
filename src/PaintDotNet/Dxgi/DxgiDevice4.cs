/*
 * Wraps a native IDXGIDevice4 pointer in a managed object layered on DxgiDevice3. Create wraps a
 * pointer that already has the right type. TryCreate and TryCreateProxy first ask an IUnknown for
 * IDXGIDevice4 through QueryInterface, and return null when the object doesn't support it. Members
 * reach the native pointer through SelfHandle, which checks for disposal on entry and keeps the
 * wrapper alive until the handle is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IDXGIDevice4>]
internal class DxgiDevice4
    : DxgiDevice3, IDxgiDevice4
{
    public unsafe DxgiDevice4(IDXGIDevice4* pObject)
        : base((IDXGIDevice3*)pObject)
    {
    }

    /// <summary>
    /// Callers take this with using, so the disposal check runs before native access and the
    /// keep-alive runs after it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe DxgiDevice4 Create(IDXGIDevice4* pObject) => new DxgiDevice4(pObject);

    internal static unsafe DxgiDevice4? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIDevice4> pObject = default;
        // A failed QueryInterface yields null rather than an exception; the local ComPtr releases
        // the queried reference when the method exits, on either branch.
        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIDevice4>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGIDevice4* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiDevice4Proxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIDevice4> pObject = default;
        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIDevice4>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiDevice4 self;

        public unsafe IDXGIDevice4* pDXGIDevice4
            => (IDXGIDevice4*)self.DangerousGetNativeObjectNoAddRef();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiDevice4 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // GC.KeepAlive stops the wrapper from being collected while its raw pointer is still
            // in use above the end of the using scope.
            GC.KeepAlive(self);
        }
    }
}
