/*
 * Builds proxies over compositor interop references. The factories create interface-level proxies
 * that check their own disposed state and then forward each call to the inner reference.
 * CompositorDesktopInteropProxy and CompositorInteropProxy instead derive from the concrete native
 * wrappers. They hand their inner and cleanup references to ComObjectRefProxyHelper both when
 * constructed and when disposed.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using Windows.UI.Composition;
using Windows.UI.Composition.Desktop;

namespace PaintDotNet.Composition.Proxies;

internal sealed class ICompositorDesktopInteropProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if the reference does not implement
        // ICompositorDesktopInterop.
        return new ICompositorDesktopInteropProxy ((ICompositorDesktopInterop)objectRef, proxyOptions);
    }
}

internal unsafe sealed class ICompositorDesktopInteropProxy
    : ObjectRefProxy<ICompositorDesktopInterop>, ICompositorDesktopInterop
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositorDesktopInteropProxy (ICompositorDesktopInterop objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // The wrapped reference is checked at construction as well as on each forwarded call.
        objectRef.VerifyNotDisposed ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public DesktopWindowTarget CreateDesktopWindowTarget (nint hwnd, bool isTopmost)
    {
        // Checks the proxy's own disposed state before delegating to InnerRef.
        VerifyNotDisposed ();

        return InnerRef.CreateDesktopWindowTarget (hwnd, isTopmost);
    }
}

internal sealed class ICompositorInteropProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // As above, the cast fails for references that do not implement ICompositorInterop.
        return new ICompositorInteropProxy ((ICompositorInterop)objectRef, proxyOptions);
    }
}

internal sealed class ICompositorInteropProxy
    : ObjectRefProxy<ICompositorInterop>, ICompositorInterop
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositorInteropProxy (ICompositorInterop objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public ICompositionSurface CreateCompositionSurfaceForSwapChain (IObjectRef swapChain)
    {
        // Same guard-then-forward pattern as CreateDesktopWindowTarget.
        VerifyNotDisposed ();

        return InnerRef.CreateCompositionSurfaceForSwapChain (swapChain);
    }
}

internal sealed unsafe class CompositorDesktopInteropProxy
    : CompositorDesktopInterop, IObjectRefProxy
{
    /// <summary>
    /// Passed by ref to ComObjectRefProxyHelper, which sets it in Initialize and handles it again
    /// in OnDispose.
    /// </summary>
    private IObjectRef? innerRef;
    /// <summary>
    /// Also maintained by the helper through ref access, alongside innerRef.
    /// </summary>
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public CompositorDesktopInteropProxy (IObjectRef innerRef, TerraFX.Interop.WinRT.ICompositorDesktopInterop* pObject, ObjectRefProxyOptions proxyOptions)
        : base (pObject)
    {
        this.proxyOptions = proxyOptions;

        // The stored proxyOptions and the ref fields let OnDispose later act on the same
        // references that Initialize recorded.
        ComObjectRefProxyHelper.Initialize (this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose (bool disposing)
    {
        // The helper runs before base.Dispose, while the native wrapper is still intact.
        ComObjectRefProxyHelper.OnDispose (this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose (disposing);
    }

    public IObjectRef? InnerRef => innerRef;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}

/// <summary>
/// Mirrors CompositorDesktopInteropProxy, but over ICompositorInterop.
/// </summary>
internal sealed unsafe class CompositorInteropProxy
    : CompositorInterop, IObjectRefProxy
{
    private IObjectRef? innerRef;
    private IObjectRef? cleanupRef;
    private readonly ObjectRefProxyOptions proxyOptions;

    public CompositorInteropProxy (IObjectRef innerRef, TerraFX.Interop.WinRT.ICompositorInterop* pObject, ObjectRefProxyOptions proxyOptions)
        : base (pObject)
    {
        this.proxyOptions = proxyOptions;

        ComObjectRefProxyHelper.Initialize (this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
    }

    protected override void Dispose (bool disposing)
    {
        // Same ordering as the desktop proxy: the helper first, then base disposal.
        ComObjectRefProxyHelper.OnDispose (this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
        base.Dispose (disposing);
    }

    /// <summary>
    /// Returns whatever reference the helper stored, which may be null.
    /// </summary>
    public IObjectRef? InnerRef => innerRef;

    public ObjectRefProxyOptions ProxyOptions => proxyOptions;
}
