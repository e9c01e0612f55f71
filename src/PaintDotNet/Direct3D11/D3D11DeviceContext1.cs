/*
 * Wraps a native Direct3D 11.1 device context pointer and adds the CopySubresourceRegion1 call to
 * the inherited context. The static factories build either a plain wrapper or a proxy; when only
 * an IUnknown is given they query it first and return null if the interface is missing. Each
 * native call goes through a SelfHandle, which runs the disposed check, lends the raw pointer
 * without adding a reference, and keeps the wrapper reachable until the call is over.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11DeviceContext1>]
internal class D3D11DeviceContext1
    : D3D11DeviceContext, ID3D11DeviceContext1
{
    public unsafe D3D11DeviceContext1(TerraFX.Interop.DirectX.ID3D11DeviceContext1* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceContext*)(PID3D11DeviceContext1)pObject)
    {
    }

    public unsafe void CopySubresourceRegion1(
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
        // The handle is taken first, so the disposed check runs before either resource is
        // resolved. Disposing it at the end of the method keeps this wrapper alive through the
        // native copy.
        using var self = AcquireSelfHandle();

        // The nested try blocks release the source pointer before the destination pointer. If
        // resolving the destination throws, the finally disposes a still-default ComPtr, which has
        // nothing to release.
        ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pDstResource = default;
        try
        {
            ComObject.GetIUnknown(dstResource, &pDstResource).ThrowOnError();

            ComPtr<TerraFX.Interop.DirectX.ID3D11Resource> pSrcResource = default;
            try
            {
                ComObject.GetIUnknown(srcResource, &pSrcResource).ThrowOnError();

                // A null srcBox pins a null reference, so the native call gets a null box and
                // copies the whole source subresource. Unsafe.AsRef only removes the readonly view
                // that the helper needs, and nothing is written through it.
                fixed (D3D11Box* pSrcBox = &CommunityToolkit.HighPerformance.NullableExtensions.DangerousGetValueOrNullReference(ref Unsafe.AsRef(in srcBox)))
                {
                    // Each int argument is reinterpreted as uint with no range check, so a
                    // negative coordinate such as -1 arrives as 4294967295.
                    self.pD3D11DeviceContext1->CopySubresourceRegion1(
                        pDstResource,
                        (uint)dstSubresource,
                        (uint)dstX,
                        (uint)dstY,
                        (uint)dstZ,
                        pSrcResource,
                        (uint)srcSubresource,
                        (D3D11_BOX*)pSrcBox,
                        (uint)copyFlags);
                }
            }
            finally
            {
                pSrcResource.Dispose();
            }
        }
        finally
        {
            pDstResource.Dispose();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D3D11DeviceContext1 Create(TerraFX.Interop.DirectX.ID3D11DeviceContext1* pObject)
    {
        return new D3D11DeviceContext1(pObject);
    }

    /// <summary>
    /// QueryInterface fills the ComPtr with its own reference, and the using releases it when the
    /// method returns, on success and on failure alike. A failed query yields null rather than an
    /// exception.
    /// </summary>
    internal static unsafe D3D11DeviceContext1 TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext1> pObject = default;
        return pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.ID3D11DeviceContext1>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11DeviceContext1* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D3D11DeviceContext1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11DeviceContext1> pObject = default;
        return pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.ID3D11DeviceContext1>(), (void**)pObject.GetAddressOf()).SUCCEEDED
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
        private readonly D3D11DeviceContext1 self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11DeviceContext1 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// The pointer carries no added reference, so it is valid only while this handle is in
        /// scope and the wrapper is alive.
        /// </summary>
        public unsafe TerraFX.Interop.DirectX.ID3D11DeviceContext1* pD3D11DeviceContext1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11DeviceContext1*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable up to this point, so it cannot be collected while a
            // native call is still using the borrowed pointer.
            GC.KeepAlive(self);
        }
    }
}
