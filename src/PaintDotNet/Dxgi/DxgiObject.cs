/*
 * Base wrapper for a native IDXGIObject, built on ComObjectRef and extended by the factory
 * wrappers. Its methods take a SelfHandle to check the wrapper is not disposed and to keep it
 * alive while the borrowed pointer is in use. They then call the native method and throw on a
 * failing HRESULT. The static helpers either wrap a known IDXGIObject pointer or query an IUnknown
 * for one, returning null when it is unsupported.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGIObject>]
internal class DxgiObject : ComObjectRef,
    IDxgiObject
{
    internal unsafe DxgiObject(IDXGIObject* pObject)
        : base((IUnknown*)pObject)
    {
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly DxgiObject self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiObject self)
        {
            // Checking here makes every method that acquires a handle fail fast on a disposed
            // wrapper, instead of calling through a pointer that may already be released.
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe IDXGIObject* pDXGIObject
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIObject*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    public unsafe IObjectRef GetParent()
    {
        using var self = AcquireSelfHandle();
        using var spParent = new ComPtr<IUnknown>();
        // Requests the parent as IUnknown, so the result is not tied to any one parent interface.
        // A failing HRESULT throws before any wrapping happens.
        self.pDXGIObject->GetParent(__uuidof<IUnknown>(), (void**)spParent.GetAddressOf()).ThrowOnError();
        // The parent is returned as a plain object reference; the ComPtr releases its own
        // reference when the method exits.
        return ComObjectRef.CreateRef<IObjectRef>(spParent).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe DxgiObject? TryCreate(IUnknown* pUnknown)
    {
        using var pDXGIObject = default(ComPtr<IDXGIObject>);
        return pUnknown->QueryInterface(__uuidof<IDXGIObject>(), (void**)pDXGIObject.GetAddressOf()).SUCCEEDED
            ? Create(pDXGIObject.Get())
            : null;
    }

    internal static unsafe DxgiObject Create(IDXGIObject* pObject)
    {
        return new DxgiObject(pObject);
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIObject* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiObjectProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pDXGIObject = default(ComPtr<IDXGIObject>);
        return pUnknown->QueryInterface(__uuidof<IDXGIObject>(), (void**)pDXGIObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pDXGIObject.Get(), proxyOptions)
            : null;
    }
}
