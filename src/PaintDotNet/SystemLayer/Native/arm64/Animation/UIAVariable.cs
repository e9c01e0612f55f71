/*
 * Managed animation variable holding two handler lists, one for double value changes and one for
 * integer value changes, which an event manager invokes. The manager checks
 * HasValueChangedListeners or HasIntegerValueChangedListeners before building event args, then
 * calls the matching Raise method. Subscribing and raising share m_sync: a raise copies the
 * delegate under the lock and invokes it outside. Disposal clears both lists, releases the current
 * storyboard and unregisters the variable from UIAVariableEventManager.
 */
using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal class UIAVariable
        : UIAObject
        , IAnimationVariable
    {
        private readonly object m_sync;
        private unsafe IUIAnimationVariable* m_pVariable;
        private IAnimationStoryboard m_currentStoryboard;

        private AnimationVariableValueChangedEventHandler<double> m_valueChangedHandler;
        private AnimationVariableValueChangedEventHandler<int> m_integerValueChangedHandler;

        [return: MarshalAs(UnmanagedType.U1)]
        internal bool HasValueChangedListeners()
        {
            // Read without the lock; this is a single reference read, so the answer can be out of
            // date by the time the caller raises.
            bool result = (m_valueChangedHandler != null);
            GC.KeepAlive(this);
            return result;
        }

        internal void RaiseValueChanged(AnimationVariableValueChangedEventArgs<double> e)
        {
            AnimationVariableValueChangedEventHandler<double> valueChangedHandler = null;

            // Delegates are immutable, so the copy taken here stays the same list even if a
            // handler subscribes or unsubscribes while it runs. Invoking outside m_sync keeps
            // subscriber code from running under the lock.
            lock (m_sync)
            {
                valueChangedHandler = m_valueChangedHandler;
            }

            if (valueChangedHandler != null)
            {
                valueChangedHandler(this, e);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal bool HasIntegerValueChangedListeners()
        {
            bool result = (m_integerValueChangedHandler != null);
            GC.KeepAlive(this);
            return result;
        }

        internal void RaiseIntegerValueChanged(AnimationVariableValueChangedEventArgs<int> e)
        {
            AnimationVariableValueChangedEventHandler<int> integerValueChangedHandler = null;

            lock (m_sync)
            {
                integerValueChangedHandler = m_integerValueChangedHandler;
            }

            if (integerValueChangedHandler != null)
            {
                integerValueChangedHandler(this, e);
            }
        }

        /// <summary>
        /// Handlers are dropped before unregistering, so any Raise that comes later through this
        /// object finds null and does nothing.
        /// </summary>
        private void DisposeManagedResources()
        {
            this.m_valueChangedHandler = null;
            this.m_integerValueChangedHandler = null;
            DisposableUtil.Free(ref this.m_currentStoryboard);
            DisposeNativeResources();
        }

        private void DisposeNativeResources()
        {
            UIAVariableEventManager.Unregister(this);
        }

        public event AnimationVariableValueChangedEventHandler<double> ValueChanged
        {
            add
            {
                lock (m_sync)
                {
                    // Delegate.Combine on a null field yields just the new handler, and removing
                    // the last handler yields null, which is what the Has methods test.
                    m_valueChangedHandler = (AnimationVariableValueChangedEventHandler<double>)Delegate.Combine(m_valueChangedHandler, value);
                }

                GC.KeepAlive(this);
            }

            remove
            {
                lock (m_sync)
                {
                    m_valueChangedHandler = (AnimationVariableValueChangedEventHandler<double>)Delegate.Remove(m_valueChangedHandler, value);
                }

                GC.KeepAlive(this);
            }
        }

        public event AnimationVariableValueChangedEventHandler<int> IntegerValueChanged
        {
            add
            {
                lock (m_sync)
                {
                    m_integerValueChangedHandler = (AnimationVariableValueChangedEventHandler<int>)Delegate.Combine(m_integerValueChangedHandler, value);
                }

                GC.KeepAlive(this);
            }

            remove
            {
                lock (m_sync)
                {
                    m_integerValueChangedHandler = (AnimationVariableValueChangedEventHandler<int>)Delegate.Remove(m_integerValueChangedHandler, value);
                }

                GC.KeepAlive(this);
            }
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // try/finally makes the base class dispose even if releasing this object's own
                // resources throws. The finalizer path skips the managed fields.
                try
                {
                    DisposeManagedResources();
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
                    DisposeNativeResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
