/*
 * Wraps a native COM IUnknown pointer in a reference-tracked managed object, which can count
 * memory pressure against it and hand out typed proxies or wrappers. Proxy creation asks the base
 * class first. If that yields nothing, a shared factory map keyed by interface type is used.
 * Disposal releases the native object before the base class disposes, on both the explicit and
 * finalizer paths.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    internal partial class ComObjectRef
        : RefTrackedObject
        , IComObjectRef
    {
        /// <summary>
        /// Shared by every instance and looked up by interface type; a missing factory makes the
        /// proxy and wrapper helpers return null.
        /// </summary>
        private static readonly ComObjectRefFactoryMap s_factoryMap = new ComObjectRefFactoryMap();

        /// <summary>
        /// Running total of bytes reported through AddMemoryPressure, updated with Interlocked so
        /// concurrent additions are not lost.
        /// </summary>
        private long m_qwMemoryPressure;
        private unsafe IUnknown* m_pObject;

        private void ReleaseOnDispose()
        {
            ReleaseNativeObject();
        }

        public void AddMemoryPressure(long bytes)
        {
            // Zero or negative sizes are ignored, so AddMemoryPressure(0) changes neither the GC
            // pressure nor the total.
            if (bytes > 0)
            {
                GCUtil.AddMemoryPressure(bytes);
                Interlocked.Add(ref m_qwMemoryPressure, bytes);
            }

            // Keeps this object reachable until the call ends, so finalization cannot run in the
            // middle of it.
            GC.KeepAlive(this);
        }

        private protected override unsafe IObjectRefProxy TryCreateProxy(Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy;

            // The factory map is consulted only when the base class returns null, and it receives
            // the innermost ref rather than this wrapper.
            if (null == (proxy = base.TryCreateProxy(interfaceType, proxyOptions)))
            {
                proxy = TryCreateProxy2(ObjectRefExtensions.GetInnermostRef(this), m_pObject, interfaceType, proxyOptions);
            }

            // Keeps this object, and so m_pObject, alive while the factory uses the raw pointer.
            GC.KeepAlive(this);
            return proxy;
        }

        /// <summary>
        /// Returns the pointer without AddRef, so the caller borrows it and must not release it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected unsafe IUnknown* GetNativeObjectNoAddRef()
        {
            return m_pObject;
        }

        protected virtual void OnBeforeFinalRelease()
        {
        }

        protected virtual void OnAfterFinalRelease()
        {
        }

        protected virtual void OnBeforeAddRef()
        {
        }

        protected virtual void OnAfterAddRef()
        {
        }

        protected virtual void OnBeforeRelease()
        {
        }

        protected virtual void OnAfterRelease()
        {
        }

        protected virtual void OnBeforeQueryInterface()
        {
        }

        protected virtual void OnAfterQueryInterface()
        {
        }
    }

    internal partial class ComObjectRef
    {
        internal static unsafe IObjectRefProxy? TryCreateProxy2(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            ComObjectRefFactory? factory = s_factoryMap.TryGetFactory(interfaceType);

            if (factory is null)
            {
                return null;
            }

            return factory.TryCreateProxy(innerRef, pUnknown, interfaceType, proxyOptions);
        }

        internal static unsafe IObjectRef? TryCreateWrapper2(IUnknown* pUnknown, Type interfaceType)
        {
            ComObjectRefFactory? factory = s_factoryMap.TryGetFactory(interfaceType);

            if (factory is null)
            {
                return null;
            }

            return factory.TryCreateWrapper(pUnknown, interfaceType);
        }

        /// <summary>
        /// Each finally ensures base disposal still runs if releasing the native object throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseOnDispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    ReleaseNativeObject();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
