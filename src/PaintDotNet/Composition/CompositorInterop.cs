/*
 * Wraps a native ICompositorInterop pointer so managed code can turn a swap chain object into a
 * projected WinRT composition surface. Each call takes a SelfHandle, which checks that the wrapper
 * is not disposed, exposes the raw pointer without adding a reference, and keeps the wrapper
 * reachable until the call ends. TryCreate and TryCreateProxy query an IUnknown for the interface
 * and return null when the query fails. The proxy variant builds a CompositorInteropProxy bound to
 * an inner reference.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using TerraFX.Interop.WinRT;
using WinRT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Composition;

[ComObjectRefImpl<TerraFX.Interop.WinRT.ICompositorInterop>]
internal class CompositorInterop : ComObjectRef, ICompositorInterop
{
    /// <summary>
    /// A ref struct, so it cannot outlive the stack frame of the call that acquired it.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly CompositorInterop self;

        public unsafe TerraFX.Interop.WinRT.ICompositorInterop* pCompositorInterop
        {
            [MethodImpl (MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.WinRT.ICompositorInterop*)self.DangerousGetNativeObjectNoAddRef ();
        }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public SelfHandle (CompositorInterop self)
        {
            self.VerifyNotDisposed ();

            this.self = self;
        }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public void Dispose ()
        {
            // Keeps the wrapper reachable until this point, so it cannot be collected while the
            // raw pointer from pCompositorInterop is still in use.
            GC.KeepAlive (self);
        }
    }

    public unsafe CompositorInterop (TerraFX.Interop.WinRT.ICompositorInterop* pObject)
        : base ((IUnknown*)(PICompositorInterop)pObject)
    {
    }

    public unsafe global::Windows.UI.Composition.ICompositionSurface CreateCompositionSurfaceForSwapChain (IObjectRef swapChain)
    {
        using var h = AcquireSelfHandle ();

        ComPtr<IUnknown> pSwapChain = default;
        
        try
        {
            // Obtains an IUnknown reference for the swap chain; the finally block releases it
            // whether the native call succeeds or throws.
            var hr = ComObject.GetIUnknown<IUnknown> (swapChain, pSwapChain.GetAddressOf ());
            
            hr.ThrowOnError ();

            using ComPtr<TerraFX.Interop.WinRT.ICompositionSurface> pCompositionSurface = default;

            hr = h.pCompositorInterop->CreateCompositionSurfaceForSwapChain (pSwapChain, pCompositionSurface.GetAddressOf());

            hr.ThrowOnError ();
            
            // Wraps the native surface as a projected WinRT object. The local ComPtr still
            // releases its own reference on return.
            return MarshalInterface<global::Windows.UI.Composition.ICompositionSurface>.FromAbi ((nint)pCompositionSurface.Get());
        }
        finally
        {
            pSwapChain.Dispose ();
        }
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle ()
    {
        return new SelfHandle (this);
    }

    internal static unsafe CompositorInterop Create (TerraFX.Interop.WinRT.ICompositorInterop* pObject)
    {
        return new CompositorInterop (pObject);
    }

    internal static unsafe CompositorInterop? TryCreate (IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.WinRT.ICompositorInterop> pProxy = default;

        // A failed query yields null instead of throwing. pProxy is released on return, after
        // Create has run.
        var hr = pUnknown->QueryInterface (__uuidof<TerraFX.Interop.WinRT.ICompositorInterop> (), (void**)pProxy.GetAddressOf());

        return hr.SUCCEEDED
            ? Create (pProxy.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy (IObjectRef innerRef, TerraFX.Interop.WinRT.ICompositorInterop* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.CompositorInteropProxy (innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy (IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.WinRT.ICompositorInterop> pCompositorProxy = default;

        var hr = pUnknown->QueryInterface (__uuidof<TerraFX.Interop.WinRT.ICompositorInterop> (), (void**)pCompositorProxy.GetAddressOf());

        // Same pattern as TryCreate, but builds a proxy tied to innerRef and proxyOptions.
        return hr.SUCCEEDED
            ? CreateProxy (innerRef, pCompositorProxy.Get(), proxyOptions)
            : null;
    }
}

internal static partial class CompositionObjectRefExtensionsInternal
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static ICompositorDesktopInterop CreateRef (this ICompositorDesktopInterop objectRef)
    {
        // Casts the untyped CreateRef result back to the interface so callers keep the static
        // type.
        return (ICompositorDesktopInterop)objectRef.CreateRef (typeof (ICompositorDesktopInterop));
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public static ICompositorInterop CreateRef (this ICompositorInterop objectRef)
    {
        return (ICompositorInterop)objectRef.CreateRef (typeof (ICompositorInterop));
    }
}
