using System;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// The native side of the wrapper: it takes a reference on the object it is given, releases it
    /// once on disposal (with the memory pressure reported for it), and answers interface queries
    /// and proxy requests (IComObjectRef) on the wrapped object.
    /// </summary>
    internal partial class ComObjectRef
    {
        internal unsafe ComObjectRef(IUnknown* pObject)
        {
            if (pObject == null)
            {
                throw new ArgumentNullException(nameof(pObject));
            }

            // The wrapper owns one reference of its own; ReleaseNativeObject gives exactly that one back.
            pObject->AddRef();
            m_pObject = pObject;
            GC.KeepAlive(this);
        }

        private unsafe void ReleaseNativeObject()
        {
            IUnknown* pObject = m_pObject;
            // Cleared first, so a second call (Dispose after a failed release, or the finalizer) does nothing.
            m_pObject = null;

            try
            {
                if (pObject != null)
                {
                    OnBeforeFinalRelease();
                    try
                    {
                        pObject->Release();
                    }
                    finally
                    {
                        OnAfterFinalRelease();
                    }
                }
            }
            finally
            {
                // The exchange zeroes the total, so the pressure is removed only once.
                long pressure = Interlocked.Exchange(ref m_qwMemoryPressure, 0L);
                if (pressure > 0L)
                {
                    GCUtil.RemoveMemoryPressure(pressure);
                }
            }
        }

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
}
