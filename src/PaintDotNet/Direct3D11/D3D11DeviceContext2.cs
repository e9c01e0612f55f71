/*
 * Wraps a native Direct3D 11.2 device context pointer, extending the 11.1 wrapper without adding
 * native calls of its own. Its factories mirror the parent's: they build a wrapper or a proxy and
 * return null when the queried interface is missing. It declares its own AcquireSelfHandle and
 * SelfHandle, which hide the parent's, so code in this class gets a pointer typed as the 11.2
 * interface. It also repeats the explicit interface members, which forward to the inherited
 * methods.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11DeviceContext2>]
internal class D3D11DeviceContext2
    : D3D11DeviceContext1, ID3D11DeviceContext2
{
    /// <summary>
    /// The pointer is passed up as the 11.1 pointer type. SelfHandle later casts the stored pointer
    /// back to the 11.2 interface, which holds because it is the same object.
    /// </summary>
    public unsafe D3D11DeviceContext2(TerraFX.Interop.DirectX.ID3D11DeviceContext2* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceContext1*)(PID3D11DeviceContext2)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D3D11DeviceContext2 Create(TerraFX.Interop.DirectX.ID3D11DeviceContext2* pObject)
    {
        return new D3D11DeviceContext2(pObject);
    }

    /// <summary>
    /// A failed QueryInterface gives null instead of throwing. In either case the using releases
    /// the reference the query added when the method ends.
    /// </summary>
    internal static unsafe D3D11DeviceContext2 TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext2> pObject = default;
        return pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.ID3D11DeviceContext2>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11DeviceContext2* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D3D11DeviceContext2Proxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Runs the same query as TryCreate, but hands the pointer to a proxy along with the given
    /// inner reference and options.
    /// </summary>
    internal static unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext2> pObject = default;
        return pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.ID3D11DeviceContext2>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    void ID3D11DeviceContext1.CopySubresourceRegion1(
        ID3D11Resource dstResource,
        int dstSubresource,
        int dstX,
        int dstY,
        int dstZ,
        ID3D11Resource srcResource,
        int srcSubresource,
        in D3D11Box? srcBox,
        D3D11CopyFlags copyFlags)
    {
        CopySubresourceRegion1(dstResource, dstSubresource, dstX, dstY, dstZ, srcResource, srcSubresource, in srcBox, copyFlags);
    }

    void ID3D11DeviceContext.CopySubresourceRegion(
        ID3D11Resource destinationResource,
        int destinationSubresource,
        int destinationX,
        int destinationY,
        int destinationZ,
        ID3D11Resource sourceResource,
        int sourceSubresource,
        in D3D11Box? sourceBox)
    {
        CopySubresourceRegion(destinationResource, destinationSubresource, destinationX, destinationY, destinationZ, sourceResource, sourceSubresource, in sourceBox);
    }

    void ID3D11DeviceContext.UpdateSubresource(
        ID3D11Resource destinationResource,
        int destinationSubresource,
        in D3D11Box? destinationBox,
        nint sourceData,
        int sourceRowPitch,
        int sourceDepthPitch)
    {
        UpdateSubresource(destinationResource, destinationSubresource, in destinationBox, sourceData, sourceRowPitch, sourceDepthPitch);
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11DeviceContext2 self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11DeviceContext2 self)
        {
            // The disposed check runs when the handle is created, before any pointer can be read
            // from it.
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe TerraFX.Interop.DirectX.ID3D11DeviceContext2* pD3D11DeviceContext2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11DeviceContext2*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeping the wrapper reachable here stops it from being collected mid-call while the
            // pointer, which has no added reference, is in use.
            GC.KeepAlive(self);
        }
    }
}
