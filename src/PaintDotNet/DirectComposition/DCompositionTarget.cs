/*
 * Wraps a DirectComposition target COM pointer in a managed ComObjectRef so callers can set the
 * target's root visual through ICompositionTarget. Each call goes through a stack-only SelfHandle.
 * The handle checks that the wrapper is not disposed, exposes the raw interface pointer and keeps
 * the wrapper alive until the call ends. Static factories build either a wrapper or a proxy, from
 * a pointer already of the right type or by querying an IUnknown; the IUnknown route returns null
 * when the object lacks the target interface.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
// using PaintDotNet.DirectX;  (no such namespace here: it would hide the interop DirectX class and aliases that the other files name)
using PaintDotNet.Interop;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectComposition;

[ComObjectRefImpl<IDCompositionTarget>]
internal class DCompositionTarget
    : ComObjectRef,
      ICompositionTarget
{
    public unsafe DCompositionTarget(IDCompositionTarget* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public unsafe void SetRoot(ICompositionVisual visual)
    {
        // Acquired first so that a disposed wrapper fails before any COM work starts. The using
        // scope keeps this object reachable until SetRoot returns.
        using var thisHandle = AcquireSelfHandle();

        ComPtr<IDCompositionVisual> pVisual = default;

        try
        {
            // Gets the DirectComposition visual interface from the managed visual. A failure here
            // throws before the target itself is touched.
            ComObject.GetIUnknown(visual, &pVisual).ThrowOnError();
            thisHandle.pDCompositionTarget->SetRoot(pVisual).ThrowOnError();
        }
        finally
        {
            // Releases the visual reference on every path, including when either call throws. A
            // ComPtr left at default holds nothing to release.
            pVisual.Dispose();
        }
    }

    protected readonly ref struct SelfHandle
    {
        private readonly DCompositionTarget self;

        public unsafe IDCompositionTarget* pDCompositionTarget
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDCompositionTarget*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionTarget self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Holds the wrapper reachable until the handle is disposed, so it cannot be collected
            // while the raw pointer is still in use.
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe DCompositionTarget Create(IDCompositionTarget* pObject) => new(pObject);

    internal static unsafe DCompositionTarget? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDCompositionTarget> pObject = default;

        return pUnknown->QueryInterface(__uuidof<IDCompositionTarget>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionTarget* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DCompositionTargetProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDCompositionTarget> pObject = default;

        return pUnknown->QueryInterface(__uuidof<IDCompositionTarget>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
