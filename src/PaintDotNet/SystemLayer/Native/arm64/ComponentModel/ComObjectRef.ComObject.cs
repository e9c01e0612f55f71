using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel;

/// <summary>
/// The IComObjectRef side of the native wrapper: interface queries on the wrapped object, and
/// proxies of it bound to another inner reference.
/// </summary>
internal partial class ComObjectRef
{
    public unsafe int QueryInterface(in Guid iid, void** ppvObject)
    {
        VerifyNotDisposed();
        OnBeforeQueryInterface();
        try
        {
            fixed (Guid* pIid = &iid)
            {
                return m_pObject->QueryInterface(pIid, ppvObject);
            }
        }
        finally
        {
            OnAfterQueryInterface();
            // m_pObject is used raw: the finalizer must not release it during the call.
            GC.KeepAlive(this);
        }
    }

    public unsafe IObjectRefProxy? TryCreateProxyForComObject(
        IObjectRef newInnerRef,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        VerifyNotDisposed();
        IObjectRefProxy? proxy = TryCreateProxy2(newInnerRef, m_pObject, interfaceType, proxyOptions);
        GC.KeepAlive(this);
        return proxy;
    }
}
