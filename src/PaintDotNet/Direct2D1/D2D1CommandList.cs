/*
 * Wraps a native Direct2D command list pointer as a managed ICommandList: Close ends recording and
 * Stream replays the recorded commands into a sink. Each call first takes a SelfHandle, which
 * checks the wrapper is not disposed and keeps it reachable until the native call returns. The
 * static factories build the wrapper or a proxy either directly or after querying an arbitrary COM
 * object for the command list interface, returning null when that query fails.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Direct2D1.Specialized;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using WSR = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1CommandList>]
internal unsafe class D2D1CommandList
     : D2D1Image,
       ICommandList
{
    public D2D1CommandList(ID2D1CommandList* pObject)
        : base((ID2D1Image*)pObject)
    {
    }

    public void Close()
    {
        using var self = AcquireSelfHandle();
        self.pD2D1CommandList->Close().ThrowOnError();
    }

    public void Stream(ICommandSink sink)
    {
        using var self = AcquireSelfHandle();

        ComPtr<ID2D1CommandSink5> pD2D1CommandSink = default;
        try
        {
            // The managed sink is resolved to its native ID2D1CommandSink5 interface, and a
            // failure throws before streaming starts; the finally releases that reference even if
            // streaming throws.
            HRESULT hr = ComObject.GetIUnknown(sink, &pD2D1CommandSink);
            hr.ThrowOnError();

            // Streaming runs inside an ExceptionTunnel scope, and its ThrowOnError receives the
            // HRESULT, so failure is reported through the tunnel rather than through
            // hr.ThrowOnError.
            using var et = new ExceptionTunnel();

            hr = self.pD2D1CommandList->Stream((ID2D1CommandSink*)pD2D1CommandSink.Get());
            et.ThrowOnError(hr);
        }
        finally
        {
            pD2D1CommandSink.Dispose();
        }
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1CommandList self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper from being collected or finalized while the raw pointer taken from
            // it is still in use.
            GC.KeepAlive(self);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1CommandList self)
            : this()
        {
            // The disposed check happens once, when the handle is acquired.
            self.VerifyNotDisposed();
            this.self = self;
        }

        public ID2D1CommandList* pD2D1CommandList
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1CommandList*)self.DangerousGetNativeObjectNoAddRef();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

    internal static new D2D1CommandList Create(ID2D1CommandList* pObject) => new(pObject);

    internal static new D2D1CommandList? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1CommandList> pObject = default;

        // pObject's reference is released when the using scope ends, after Create has received the
        // pointer.
        if (pUnknown->QueryInterface(WSR.__uuidof<ID2D1CommandList>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
        {
            return Create(pObject.Get());
        }
        else
        {
            return null;
        }
    }

    internal static new IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1CommandList* pObject, ObjectRefProxyOptions proxyOptions) => new D2D1CommandListProxy(innerRef, pObject, proxyOptions);

    /// <summary>
    /// Same query-then-build pattern as TryCreate, but it produces a proxy around innerRef.
    /// </summary>
    internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1CommandList> pObject = default;

        if (pUnknown->QueryInterface(WSR.__uuidof<ID2D1CommandList>(), (void**)pObject.GetAddressOf()).SUCCEEDED)
        {
            return CreateProxy(innerRef, pObject.Get(), proxyOptions);
        }
        else
        {
            return null;
        }
    }
}
