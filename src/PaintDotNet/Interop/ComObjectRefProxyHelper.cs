using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Interop;

internal static class ComObjectRefProxyHelper
{
    public static void Initialize(
        RefTrackedObject self,
        IObjectRef innerRef,
        ref IObjectRef? innerRefField,
        ObjectRefProxyOptions proxyOptions,
        ref IObjectRef? cleanupRefField)
    {
        // Rejected here, though OnDispose also checks this flag.
        if (proxyOptions.HasFlag(ObjectRefProxyOptions.NotDisposable))
        {
            throw new NotImplementedException();
        }

        // Compatible proxies take no reference, so the inner object must outlive the proxy.
        if (proxyOptions.HasFlag(ObjectRefProxyOptions.Compatible))
        {
            innerRef.VerifyNotDisposed();
        }
        else if (innerRef is IRefCountedObject refCountedObject)
        {
            // Ref-counted inners are pinned by count; other inners by a separate reference
            // released in OnDispose.
            refCountedObject.AddRef();
        }
        else
        {
            cleanupRefField = innerRef.CreateRef();
        }

        innerRefField = innerRef;
    }

    /// <summary>
    /// The same set-up for the proxies that fill the two fields as out arguments (the COM
    /// wrapper proxies of DirectComposition): both fields start empty and are set here.
    /// </summary>
    public static void Initialize(
        ComObjectRef self,
        IObjectRef innerRef,
        out IObjectRef? innerRefField,
        ObjectRefProxyOptions proxyOptions,
        out IObjectRef? cleanupRefField)
    {
        innerRefField = null;
        cleanupRefField = null;
        Initialize(self, innerRef, ref innerRefField, proxyOptions, ref cleanupRefField);
    }

    public static void OnDispose(
        RefTrackedObject self,
        ref IObjectRef? innerRef,
        ObjectRefProxyOptions proxyOptions,
        ref IObjectRef? cleanupRef,
        bool disposing)
    {
        // Only explicit disposal is refused; the finalizer path still cleans up.
        if (disposing && proxyOptions.HasFlag(ObjectRefProxyOptions.NotDisposable))
        {
            ExceptionUtil.ThrowInvalidOperationException("This object may not be disposed");
        }

        if (!proxyOptions.HasFlag(ObjectRefProxyOptions.Compatible)
            && innerRef is IRefCountedObject refCountedObject)
        {
            // Balances the AddRef from Initialize, with the same flag and type conditions.
            refCountedObject.ReleaseRef(disposing);
        }

        // Dispose the inner object if we're supposed to, even if the caller
        // is doing a close.
        if (disposing
            && proxyOptions.HasFlag(ObjectRefProxyOptions.TransferOwnership))
        {
            innerRef!.Dispose();
        }

        innerRef = null;
        DisposableUtil.Free(ref cleanupRef, disposing);
    }
}
