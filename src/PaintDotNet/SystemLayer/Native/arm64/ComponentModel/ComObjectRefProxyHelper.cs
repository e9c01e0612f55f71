/*
 * Shared setup and teardown for a proxy that wraps innerRef, driven by ObjectRefProxyOptions
 * flags. Initialize takes a reference on innerRef unless DoNotAddRef is set, and registers
 * innerRef for disposal when Dispose is set. OnDispose releases the tracked reference.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    internal static class ComObjectRefProxyHelper
    {
        internal static void Initialize(
            RefTrackedObject self,
            IObjectRef innerRef,
            ObjectRefProxyOptions proxyOptions)
        {
            if ((proxyOptions & ObjectRefProxyOptions.DoNotDispose) != 0)
            {
                throw new NotImplementedException();
            }

            if ((proxyOptions & ObjectRefProxyOptions.DoNotAddRef) == 0)
            {
                // A ref-tracked inner object records self as a holder. Any other inner reference
                // goes onto self's cleanup list instead.
                if (typeof(IRefTrackedObject).IsAssignableFrom(innerRef.GetType()))
                {
                    ((IRefTrackedObject)innerRef).AddRef(self);
                }
                else
                {
                    self.AddCleanupRef(innerRef);
                }
            }

            if ((proxyOptions & ObjectRefProxyOptions.Dispose) != 0)
            {
                // The cast throws InvalidCastException if innerRef does not implement IDisposable.
                self.AddCleanupObject((IDisposable)innerRef);
            }
        }

        internal static void OnDispose(
            RefTrackedObject self,
            IObjectRef innerRef,
            ObjectRefProxyOptions proxyOptions,
            [MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Disposing a DoNotDispose proxy is refused; the finalizer path (disposing false) goes
            // on.
            if (disposing && ((proxyOptions & ObjectRefProxyOptions.DoNotDispose) != 0))
            {
                throw new InvalidOperationException("This object may not be disposed");
            }

            if ((proxyOptions & ObjectRefProxyOptions.DoNotAddRef) == 0)
            {
                if (typeof(IRefTrackedObject).IsAssignableFrom(innerRef.GetType()))
                {
                    ((IRefTrackedObject)innerRef).ReleaseRef(self, disposing);
                }
            }
        }
    }
}
