/*
 * Wraps a native Direct3D 11.3 device context pointer and adds Flush1, which flushes queued
 * commands and can name an event to be signaled when the flush completes. Like its parents, it has
 * factories that yield null when the interface query fails. Its SelfHandle runs the disposed check
 * and lends the pointer without an added reference, and its explicit interface members forward to
 * the class methods. The handle types here hide the parent's, so this class reaches the 11.3
 * interface directly.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11DeviceContext3>]
internal class D3D11DeviceContext3
    : D3D11DeviceContext2, ID3D11DeviceContext3
{
    public unsafe D3D11DeviceContext3(TerraFX.Interop.DirectX.ID3D11DeviceContext3* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceContext2*)(PID3D11DeviceContext3)pObject)
    {
    }

    /// <summary>
    /// A null hEvent is allowed and means no event is passed. Otherwise the safe handle's raw value
    /// is used only for the duration of the native call.
    /// </summary>
    public unsafe void Flush1(
        D3D11ContextType contextType,
        SafeHandle hEvent)
    {
        using SelfHandle self = AcquireSelfHandle();

        if (hEvent is null)
        {
            self.pD3D11DeviceContext3->Flush1(
                (D3D11_CONTEXT_TYPE)contextType,
                HANDLE.NULL);
        }
        else
        {
            using SafeHandleValue spawn = hEvent.UseHandle();

            // spawn is disposed at the end of this block, only after the native call has returned,
            // so the raw handle value stays tied to hEvent throughout the flush request.
            self.pD3D11DeviceContext3->Flush1(
                (D3D11_CONTEXT_TYPE)contextType,
                (HANDLE)spawn.Value);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D3D11DeviceContext3 Create(TerraFX.Interop.DirectX.ID3D11DeviceContext3* pObject)
    {
        return new D3D11DeviceContext3(pObject);
    }

    /// <summary>
    /// The using releases the reference that QueryInterface added when the method returns, whether
    /// a wrapper was made or null is returned.
    /// </summary>
    internal static unsafe D3D11DeviceContext3 TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext3> pObject = default;
        return pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.ID3D11DeviceContext3>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11DeviceContext3* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D3D11DeviceContext3Proxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext3> pObject = default;
        return pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.ID3D11DeviceContext3>(), (void**)pObject.GetAddressOf()).SUCCEEDED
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
        private readonly D3D11DeviceContext3 self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11DeviceContext3 self)
        {
            // Runs the wrapper's disposed check when the handle is acquired, before any native
            // pointer is read.
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe TerraFX.Interop.DirectX.ID3D11DeviceContext3* pD3D11DeviceContext3
        {
            // Returns the stored native object, cast to the 11.3 interface, with no reference
            // added. The pointer must not be kept past this handle's lifetime.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11DeviceContext3*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the handle's scope ends, which covers the native
            // call that used the borrowed pointer.
            GC.KeepAlive(self);
        }
    }
}
