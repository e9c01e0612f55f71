/*
 * Wraps a native Direct3D 11 unordered access view pointer in a managed D3D11DeviceChild and
 * supplies factories for it. Create wraps a pointer already typed as the view interface, while
 * TryCreate first asks an arbitrary IUnknown for that interface and yields null when it is
 * unsupported. CreateProxy and TryCreateProxy follow the same split but build a
 * D3D11UnorderedAccessViewProxy over an existing inner reference. Members needing the raw pointer
 * acquire a SelfHandle, which checks disposal on entry.
 */
using CommunityToolkit.HighPerformance.Helpers;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11UnorderedAccessView>]
internal class D3D11UnorderedAccessView
    : D3D11DeviceChild,
      ID3D11UnorderedAccessView
{
    public unsafe D3D11UnorderedAccessView(TerraFX.Interop.DirectX.ID3D11UnorderedAccessView* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D3D11UnorderedAccessView Create(
        TerraFX.Interop.DirectX.ID3D11UnorderedAccessView* pObject)
    {
        return new D3D11UnorderedAccessView(pObject);
    }

    internal static unsafe D3D11UnorderedAccessView? TryCreate(IUnknown* pUnknown)
    {
        // A successful QueryInterface stores an added reference in this ComPtr, and the using
        // declaration releases it when the method returns, after Create has received the pointer.
        // On failure the ComPtr stays null and the method returns null instead of throwing.
        using var pD3D11UnorderedAccessView = default(ComPtr<TerraFX.Interop.DirectX.ID3D11UnorderedAccessView>);
        var hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11UnorderedAccessView>(), (void**)pD3D11UnorderedAccessView.GetAddressOf());
        return hr.SUCCEEDED
            ? Create(pD3D11UnorderedAccessView.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.ID3D11UnorderedAccessView* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new D3D11UnorderedAccessViewProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var pD3D11UnorderedAccessView = default(ComPtr<TerraFX.Interop.DirectX.ID3D11UnorderedAccessView>);
        var hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11UnorderedAccessView>(), (void**)pD3D11UnorderedAccessView.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, pD3D11UnorderedAccessView.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// As a ref struct the handle cannot be boxed or kept on the heap, so it lives only within the
    /// member that acquired it. Dispose calls GC.KeepAlive so the wrapper stays reachable while the
    /// pointer read from pD3D11UnorderedAccessView is in use; the handle adds no reference of its
    /// own.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11UnorderedAccessView self;

        public unsafe TerraFX.Interop.DirectX.ID3D11UnorderedAccessView* pD3D11UnorderedAccessView
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11UnorderedAccessView*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11UnorderedAccessView self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }
}
