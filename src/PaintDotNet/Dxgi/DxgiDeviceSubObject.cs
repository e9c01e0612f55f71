/*
 * Wraps a native IDXGIDeviceSubObject, the DXGI interface for objects owned by a device, on top of
 * DxgiObject. GetDevice asks the native object for its owning device as IUnknown. It returns the
 * device only as a generic IObjectRef, which callers cast or query to a concrete type. Create,
 * TryCreate and the proxy factories use the same QueryInterface pattern, returning null when the
 * interface is missing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IDXGIDeviceSubObject>]
internal class DxgiDeviceSubObject : DxgiObject, IDxgiDeviceSubObject
{
    internal unsafe DxgiDeviceSubObject(IDXGIDeviceSubObject* pObject)
        : base((IDXGIObject*)pObject)
    {
    }

    public unsafe IObjectRef GetDevice()
    {
        using SelfHandle self = AcquireSelfHandle();
        // The using releases the reference written by the native GetDevice once the method
        // returns, after CreateRef has built the result.
        using var pDevice = new ComPtr<IUnknown>();
        // Asking for IUnknown lets any kind of device come back; a failing HRESULT is thrown
        // instead of producing a null device.
        self.pDXGIDeviceSubObject->GetDevice(Windows.__uuidof<IUnknown>(), (void**)pDevice.GetAddressOf())
            .ThrowOnError();

        // The result is typed only as IObjectRef; DxgiDeviceSubObjectExtensions narrows it to a
        // specific device type.
        return ComObjectRef.CreateRef<IObjectRef>(pDevice).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe DxgiDeviceSubObject Create(IDXGIDeviceSubObject* pObject) => new(pObject);

    internal static unsafe DxgiDeviceSubObject? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIDeviceSubObject> pObject = default;
        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIDeviceSubObject>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGIDeviceSubObject* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiDeviceSubObjectProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIDeviceSubObject> pObject = default;
        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIDeviceSubObject>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiDeviceSubObject self;

        public unsafe IDXGIDeviceSubObject* pDXGIDeviceSubObject
            => (IDXGIDeviceSubObject*)self.DangerousGetNativeObjectNoAddRef();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiDeviceSubObject self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until here, so it isn't collected while its native
            // pointer is in use.
            GC.KeepAlive(self);
        }
    }
}
