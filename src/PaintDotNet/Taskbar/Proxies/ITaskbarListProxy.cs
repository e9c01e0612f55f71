/*
 * Wraps an ITaskbarList reference in a proxy that forwards every taskbar call to the wrapped
 * reference. The factory casts the incoming IObjectRef to ITaskbarList and builds the proxy. Each
 * proxied method first checks that the proxy itself has not been disposed, then calls the same
 * method on InnerRef with unchanged arguments.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PaintDotNet.Taskbar.Proxies;

internal sealed class ITaskbarListProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the reference does not implement ITaskbarList.
        var objectRef1 = (ITaskbarList)objectRef;
        var proxy = new ITaskbarListProxy(objectRef1, proxyOptions);
        return proxy;
    }
}

internal sealed class ITaskbarListProxy
    : ObjectRefProxy<ITaskbarList>
    , ITaskbarList
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITaskbarListProxy(ITaskbarList objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Also runs the wrapped reference's own disposal check at construction, separate from the
        // per-call check on the proxy.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetOverlayIcon(nint hwnd, nint hIcon, string description)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetOverlayIcon(hwnd, hIcon, description);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetProgressState(nint hwnd, TaskbarProgressState state)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetProgressState(hwnd, state);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetProgressValue(nint hwnd, long completed, long total)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetProgressValue(hwnd, completed, total);
    }
}
