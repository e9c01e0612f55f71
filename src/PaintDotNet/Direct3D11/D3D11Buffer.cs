/*
 * Wraps a native Direct3D 11 buffer COM pointer as a managed resource object and exposes its
 * description. Typed pointers go through Create or CreateProxy; TryCreate and TryCreateProxy first
 * query an IUnknown for the buffer interface and return null when it is not supported. Members
 * reach the native pointer through a SelfHandle taken in a using block, which checks that the
 * wrapper is not disposed and keeps it alive for the duration of the native call.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using WindowsPixelFormat = TerraFX.Interop.DirectX.DXGI_FORMAT;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11Buffer>]
internal class D3D11Buffer
    : D3D11Resource
    , ID3D11Buffer
{
    public unsafe D3D11Buffer(TerraFX.Interop.DirectX.ID3D11Buffer* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11Resource*)pObject)
    {
    }

    public unsafe D3D11BufferDesc Description
    {
        get
        {
            using SelfHandle self = AcquireSelfHandle();

            D3D11_BUFFER_DESC desc = default;
            self.pD3D11Buffer->GetDesc(&desc);
            // Reinterprets the native struct's bits as D3D11BufferDesc, which relies on both types
            // having identical size and field layout; the enum-typed properties carry the native
            // flag values unchanged.
            return Unsafe.BitCast<D3D11_BUFFER_DESC, D3D11BufferDesc>(desc);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D3D11Buffer Create(TerraFX.Interop.DirectX.ID3D11Buffer* pObject) => new(pObject);

    internal static unsafe D3D11Buffer? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11Buffer> pD3D11Buffer = default;

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Buffer>(), (void**)pD3D11Buffer.GetAddressOf()).SUCCEEDED
            ? Create(pD3D11Buffer.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.ID3D11Buffer* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new D3D11BufferProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11Buffer> pD3D11Buffer = default;

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Buffer>(), (void**)pD3D11Buffer.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pD3D11Buffer.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11Buffer self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11Buffer self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe TerraFX.Interop.DirectX.ID3D11Buffer* pD3D11Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11Buffer*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
