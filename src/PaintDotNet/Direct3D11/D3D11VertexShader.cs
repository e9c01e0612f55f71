/*
 * Gives a native Direct3D 11 vertex shader pointer a managed D3D11DeviceChild wrapper plus
 * factories. Create wraps a pointer already of the shader interface, while TryCreate queries an
 * IUnknown for it and returns null when the interface is absent; CreateProxy and TryCreateProxy
 * mirror these but return a D3D11VertexShaderProxy over an existing inner reference. Code that
 * needs the native shader pointer goes through SelfHandle, which fails on a disposed wrapper.
 */
using CommunityToolkit.HighPerformance.Helpers;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11VertexShader>]
internal class D3D11VertexShader
    : D3D11DeviceChild,
      ID3D11VertexShader
{
    public unsafe D3D11VertexShader(TerraFX.Interop.DirectX.ID3D11VertexShader* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D3D11VertexShader Create(
        TerraFX.Interop.DirectX.ID3D11VertexShader* pObject)
    {
        return new D3D11VertexShader(pObject);
    }

    internal static unsafe D3D11VertexShader? TryCreate(IUnknown* pUnknown)
    {
        using var pD3D11VertexShader = default(ComPtr<TerraFX.Interop.DirectX.ID3D11VertexShader>);
        var hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11VertexShader>(), (void**)pD3D11VertexShader.GetAddressOf());
        return hr.SUCCEEDED
            ? Create(pD3D11VertexShader.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.ID3D11VertexShader* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new D3D11VertexShaderProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        // The proxy path queries exactly as TryCreate does: the ComPtr's reference from a
        // successful QueryInterface is released when the method exits, and a failed HRESULT
        // returns null without an exception.
        using var pD3D11VertexShader = default(ComPtr<TerraFX.Interop.DirectX.ID3D11VertexShader>);
        var hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11VertexShader>(), (void**)pD3D11VertexShader.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, pD3D11VertexShader.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11VertexShader self;

        public unsafe TerraFX.Interop.DirectX.ID3D11VertexShader* pD3D11VertexShader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11VertexShader*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11VertexShader self)
        {
            // Disposal is checked once, when the handle is built; later reads of
            // pD3D11VertexShader do not check again, and GC.KeepAlive in Dispose only keeps the
            // wrapper reachable until that point.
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
