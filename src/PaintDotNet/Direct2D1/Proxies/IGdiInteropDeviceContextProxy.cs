/*
 * Wraps an IGdiInteropDeviceContext so that GetDC and ReleaseDC each check for disposal before
 * forwarding to the wrapped context; the constructor checks the wrapped object once. The handle
 * from GetDC is returned untouched, and pairing it with ReleaseDC is left to the caller.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IGdiInteropDeviceContextProxy : ObjectRefProxy<IGdiInteropDeviceContext>, IGdiInteropDeviceContext
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IGdiInteropDeviceContextProxy(IGdiInteropDeviceContext objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public nint GetDC(DCInitializeMode mode)
    {
        VerifyNotDisposed();
        return this.InnerRef.GetDC(mode);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReleaseDC(in RectInt32? update)
    {
        VerifyNotDisposed();
        this.InnerRef.ReleaseDC(update);
    }

    /// <summary>
    /// Routes interface calls to ReleaseDC through the public method and its disposal check.
    /// </summary>
    void IGdiInteropDeviceContext.ReleaseDC(in RectInt32? update) => ReleaseDC(update);

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly() { VerifyNotDisposed(); ((IInternalImpl)this.InnerRef).InternalImplementationOnly(); }
}
