/*
 * Wraps a native Direct3D 11 depth-stencil view COM pointer as a managed D3D11DeviceChild
 * subclass, with factories for both the wrapper and a proxy over it. The Try factories obtain the
 * view interface from an arbitrary IUnknown through QueryInterface, release their temporary
 * reference at exit, and return null rather than throw when the object does not support it. Native
 * access goes through SelfHandle, a ref struct confined to the stack, which verifies the wrapper
 * is not disposed when created and keeps the wrapper reachable until it is disposed.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11DepthStencilView>]
internal partial class D3D11DepthStencilView
    : D3D11DeviceChild,
    PaintDotNet.Direct3D11.ID3D11DepthStencilView
{
    /// <summary>
    /// The base constructor receives the pointer as the device child interface and keeps it as the
    /// object's native reference.
    /// </summary>
    public unsafe D3D11DepthStencilView(TerraFX.Interop.DirectX.ID3D11DepthStencilView* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)(PID3D11DepthStencilView)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe D3D11DepthStencilView Create(TerraFX.Interop.DirectX.ID3D11DepthStencilView* pObject)
    {
        return new(pObject);
    }

    internal static unsafe D3D11DepthStencilView? TryCreate(IUnknown* pUnknown)
    {
        // The ComPtr owns the queried reference and releases it when the method returns.
        using var pObject = new ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilView>();
        HRESULT hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11DepthStencilView>(), (void**)pObject.GetAddressOf());
        // Null signals that the interface is unsupported; other failure codes also end up as null.
        return hr.SUCCEEDED ? Create(pObject.Get()) : null;
    }

    internal static unsafe  IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11DepthStencilView* pObject,  ObjectRefProxyOptions proxyOptions)
    {
        // The proxy gets the inner reference, the typed pointer and the options unchanged.
        return new D3D11DepthStencilViewProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe  IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown,  ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = new ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilView>();
        // A failed query returns null without creating a proxy.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11DepthStencilView>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11DepthStencilView self;
        /// <summary>
        /// Borrowed, non-AddRef'd pointer, valid only while this handle is in scope.
        /// </summary>
        public unsafe TerraFX.Interop.DirectX.ID3D11DepthStencilView* pD3D11DepthStencilView
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11DepthStencilView*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11DepthStencilView self)
        {
            // Disposal is checked once, at acquisition, not on each pointer read.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
