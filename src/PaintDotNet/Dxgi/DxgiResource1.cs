/*
 * Wraps a native IDXGIResource1 pointer on top of the DxgiResource wrapper, passing the same
 * pointer to the base as IDXGIResource, which COM interface inheritance allows. It hides the base
 * AcquireSelfHandle and SelfHandle with versions typed for IDXGIResource1, so calls made through
 * them in this class see the newer interface while base-class code keeps its own handle. Creation
 * and proxy factories follow the base pattern, probing an IUnknown with QueryInterface and
 * returning null when IDXGIResource1 is not supported.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IDXGIResource1>]
internal class DxgiResource1
    : DxgiResource
    , IDxgiResource1
{
    public unsafe DxgiResource1(IDXGIResource1* pObject)
        : base((IDXGIResource*)pObject)
    {
    }

    #region Helpers

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe DxgiResource1 Create(IDXGIResource1* pObject) => new(pObject);

    internal static unsafe DxgiResource1? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIResource1> ptr = default;

        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIResource1>(), (void**)ptr.GetAddressOf()).SUCCEEDED
            ? Create(ptr.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGIResource1* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiResource1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIResource1> ptr = default;

        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIResource1>(), (void**)ptr.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, ptr.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Declared new because a nested type cannot be overridden; code in the base class that
    /// acquires a handle still gets the base SelfHandle.
    /// </summary>
    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiResource1 self;

        public unsafe IDXGIResource1* pDXGIResource1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIResource1*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiResource1 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// KeepAlive holds the wrapper reachable until the using scope ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    #endregion
}
