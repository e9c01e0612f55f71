/*
 * Presents any managed object ref as an IComObjectRef. It holds its own ref to the inner object
 * and, when the inner object is COM-backed, an IComObjectRef to it. It forwards QueryInterface and
 * COM proxy creation to that second ref when one is present.
 */
using PaintDotNet.ComponentModel;
using System;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

/// <summary>
/// Wraps any .NET object ref for API convenience as an IComObjectRef.
/// </summary>
internal class ComObjectRefWrapper<TInterface>
    : RefTrackedObject,
    IComObjectRef
    where TInterface : class, IObjectRef
{
    private TInterface? innerRef;
    private IComObjectRef? comObjectRef;

    protected ComObjectRefWrapper(TInterface innerRef)
    {
        // The wrapper owns these new refs and frees both in Dispose. comObjectRef stays null when
        // the inner object offers no IComObjectRef.
        this.innerRef = innerRef.CreateRef<TInterface>();
        this.comObjectRef = innerRef.TryCreateRef<IComObjectRef>();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref innerRef, disposing);
        DisposableUtil.Free(ref comObjectRef, disposing);
        base.Dispose(disposing);
    }

    private protected override IObjectRefProxy? TryCreateProxy(
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        var proxy = base.TryCreateProxy(interfaceType, proxyOptions);

        // Falls back to a COM proxy whose inner ref is this wrapper, so the proxy is tied to the
        // wrapper rather than to the raw COM ref.
        proxy ??= comObjectRef?.TryCreateProxyForComObject(this, interfaceType, proxyOptions);

        return proxy;
    }

    internal IObjectRefProxy? TryCreateProxyForComObject(
        IObjectRef newInnerRef,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        return comObjectRef?.TryCreateProxyForComObject(newInnerRef, interfaceType, proxyOptions);
    }

    IObjectRefProxy? IComObjectRef.TryCreateProxyForComObject(
        IObjectRef newInnerRef,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        return TryCreateProxyForComObject(newInnerRef, interfaceType, proxyOptions);
    }

    internal unsafe TerraFX.Interop.Windows.HRESULT QueryInterface(in Guid iid, void** ppvObject)
    {
        if (comObjectRef is not null)
        {
            return (HRESULT)comObjectRef.QueryInterface(in iid, ppvObject);
        }
        else if (ppvObject == null)
        {
            return (HRESULT)E_POINTER;
        }

        *ppvObject = null;

        // The output was cleared just above, so if this throws for a disposed wrapper, the caller
        // is left holding null.
        VerifyNotDisposed();

        // Without a COM ref, the IUnknown comes from ComObject.GetIUnknown for the innermost
        // managed object behind innerRef.
        return ComObject.GetIUnknown(innerRef.GetInnermostRef()!, iid, ppvObject);
    }

    unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject)
    {
        return (int)QueryInterface(iid, ppvObject);
    }

    protected TInterface InnerRef
    {
        get
        {
            VerifyNotDisposed();
            return this.innerRef;
        }
    }
}
