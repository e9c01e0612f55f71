/*
 * Holds one record per object, attached through AttachedData, containing a native COM callable
 * wrapper pointer and a lock count. GetOrCreate resolves an object reference to its innermost
 * target first, so every wrapper around the same object gets the same holder. Lock and Unlock pair
 * a monitor on the holder with the count, and OnCcwFinalRelease clears the wrapper pointer while
 * the holder is locked.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    internal class DynamicCcwHolder
        : IDisposable
    {
        private static readonly string s_attachedDataKey = "DynamicCcwHolder";

        private static readonly Func<object, object> s_attachedDataValueFactory = Construct;

        private object m_object;
        private unsafe IUnknown* m_pCcw;
        private int m_lockCount;
        
        private static object Construct(object objectRef)
        {
            return new DynamicCcwHolder(objectRef);
        }

        public static DynamicCcwHolder GetOrCreate(object @object)
        {
            Validate.IsNotNull(@object, "object");

            object inner;

            if (typeof(IObjectRef).IsAssignableFrom(@object.GetType()))
            {
                inner = ((IObjectRef)@object).GetInnermostRef();
            }
            else
            {
                inner = @object;
            }

            // The factory runs only when the object has no value under this key yet; later calls
            // return the stored holder.
            return (DynamicCcwHolder)AttachedData.GetOrSetValue(inner, s_attachedDataKey, s_attachedDataValueFactory);
        }

        private unsafe DynamicCcwHolder(object @object)
        {
            this.m_object = @object;

            this.m_pCcw = null;
        }

        private unsafe void DisposeManagedResources()
        {
            m_object = null;
            m_pCcw = null;
        }

        private unsafe void DisposeNativeResources()
        {
            m_object = null;
            m_pCcw = null;
        }

        public unsafe void OnCcwFinalRelease()
        {
            // Needs at least one Lock call outstanding. A count of zero or less throws before the
            // pointer is cleared.
            int lockCount = m_lockCount;

            if (lockCount <= 0)
            {
                throw new InternalErrorException(string.Format("lock count ({0}) is not zero", lockCount.ToString()));
            }

            m_pCcw = null;
        }

        public void Lock()
        {
            Monitor.Enter(this);
            int newLockCount = this.m_lockCount + 1;
            this.m_lockCount = newLockCount;

            // Only reachable when the count wraps past int.MaxValue.
            if (newLockCount <= 0)
            {
                throw new InternalErrorException();
            }
        }

        public void Unlock()
        {
            // Decrements before Monitor.Exit, so the count changes while the monitor is still
            // held. Calls must pair one-to-one with Lock.
            int newLockCount = this.m_lockCount - 1;
            this.m_lockCount = newLockCount;

            if (newLockCount < 0)
            {
                throw new InternalErrorException();
            }

            Monitor.Exit(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManagedResources();
            }
            else
            {
                DisposeNativeResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
