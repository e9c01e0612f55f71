/*
 * Wraps a native Direct2D image as an IDeviceImage on top of D2D1Resource, adding nothing beyond
 * the wrapper plumbing. Create wraps a known pointer. For an arbitrary IUnknown, TryCreate returns
 * null when the image interface is not available, and the proxy factories follow the same steps
 * for proxies. SelfHandle exposes the base class's stored pointer cast to ID2D1Image and keeps the
 * wrapper alive while it is used.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using ID2D1Image = TerraFX.Interop.DirectX.ID2D1Image;
using ID2D1Resource = TerraFX.Interop.DirectX.ID2D1Resource;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1Image>]
internal unsafe class D2D1Image
    : D2D1Resource,
    IDeviceImage
{
    public D2D1Image(ID2D1Image* pObject)
        : base((ID2D1Resource*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static D2D1Image Create(ID2D1Image* pObject)
    {
        return new(pObject);
    }

    internal static D2D1Image? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1Image> pObject = default;
        // On failure null is returned; either way, the ComPtr releases the queried reference on
        // exit.
        if (pUnknown->QueryInterface(__uuidof<ID2D1Image>(), (void**)pObject.GetAddressOf()).FAILED)
        {
            return null;
        }

        return Create(pObject);
    }

    internal static ComponentModel.IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        ID2D1Image* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new D2D1ImageProxy(innerRef, pObject, proxyOptions);
    }

    internal static ComponentModel.IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1Image> pObject = default;
        if (pUnknown->QueryInterface(__uuidof<ID2D1Image>(), (void**)pObject.GetAddressOf()).FAILED)
        {
            return null;
        }

        return CreateProxy(innerRef, pObject, proxyOptions);
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1Image self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1Image self)
        {
            // Disposal is checked before the pointer can be reached.
            self.VerifyNotDisposed();
            this.self = self;
        }

        public ID2D1Image* pD2D1Image
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Image*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the caller's using scope ends.
            GC.KeepAlive(this.self);
        }
    }
}
