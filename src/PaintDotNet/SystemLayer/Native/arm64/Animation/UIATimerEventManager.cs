/*
 * Keeps a list of UIATimer objects through weak references and passes pre-update, post-update and
 * rendering-too-slow notifications to each live timer that has subscribers. Add and Remove build a
 * new array under m_sync and swap it in, dropping entries whose targets were collected. Because
 * the array is replaced rather than edited, each Relay method can take it under the lock and walk
 * it afterwards while the list changes. IsDisposed reports true once the native timer pointer is
 * null. Dispose(true) clears the listener list before the native release, and the finalizer path
 * releases native resources only.
 */
using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal partial class UIATimerEventManager
        : IIsDisposed
    {
        private static readonly object s_sync = new object();
        private static readonly Dictionary<IntPtr, UIATimerEventManager> s_eventManagerMap =
            new Dictionary<IntPtr, UIATimerEventManager>();

        private readonly object m_sync;
        private unsafe IUIAnimationTimer* m_pTimer;
        private unsafe IUIAnimationTimerEventHandler* m_pEventHandler;

        /// <summary>
        /// Add and Remove never edit this array in place; they replace it with a new one. It
        /// becomes null after the last live entry is removed or after disposal.
        /// </summary>
        private WeakReference<UIATimer>[] m_listeners;

        /// <summary>
        /// Adds the timer once. A counting pass sizes the new array as live entries plus one, then
        /// a copy pass keeps the live entries in order and appends the timer last. Example: [A,
        /// collected, B] plus T gives 2 + 1 = 3 slots and the array [A, B, T].
        /// </summary>
        private void Add(UIATimer Timer)
        {
            Validate.IsNotNull(Timer, "timer");

            lock (m_sync)
            {
                WeakReference<UIATimer>[] listeners;

                int newListenerCount = 0;

                if (m_listeners != null)
                {
                    for (int i = 0; i < m_listeners.Length; ++i)
                    {
                        listeners = m_listeners;

                        var wr = listeners[i];
                        if (wr != null)
                        {
                            var listener = wr.TryGetTarget();
                            if (ReferenceEquals(Timer, listener))
                            {
                                // The same instance is already listed, so the list is left as it
                                // is and duplicates never build up.
                                GC.KeepAlive(this);
                                return;
                            }
                            else if (listener != null)
                            {
                                ++newListenerCount;
                            }
                        }
                    }
                }

                newListenerCount += 1;
                var newListeners = new WeakReference<UIATimer>[newListenerCount];
                int newListenerIndex = 0;

                if (m_listeners != null)
                {
                    for (int i = 0; i < m_listeners.Length; ++i)
                    {
                        listeners = m_listeners;

                        var wr = m_listeners[i];

                        if (wr != null && wr.TryGetTarget() != null)
                        {
                            newListeners[newListenerIndex] = wr;
                            ++newListenerIndex;
                        }
                    }
                }

                newListeners[newListenerIndex] = new WeakReference<UIATimer>(Timer);

                m_listeners = newListeners;
            }

            // Keeps this manager reachable until the end of the call, so its finalizer can't
            // release native state while the method still runs.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the number of entries left. Live entries other than the timer are counted, then
        /// copied into a smaller array, and collected entries are dropped along the way. Example:
        /// [A, T, collected, B] minus T counts 2, builds [A, B] and returns 2. If the timer is not
        /// found, the array is kept as it is and its length returned, which can still count
        /// collected entries.
        /// </summary>
        private int Remove(UIATimer Timer)
        {
            Validate.IsNotNull(Timer, "timer");

            lock (m_sync)
            {
                if (m_listeners == null)
                {
                    GC.KeepAlive(this);
                    return 0;
                }

                WeakReference<UIATimer>[] listeners;

                int newListenerCount = 0;
                int removeCandidateCount = 0;

                for (int i = 0; i < m_listeners.Length; ++i)
                {
                    listeners = m_listeners;
                    var wr = listeners[i];

                    if (wr != null)
                    {
                        var listener = wr.TryGetTarget();
                        if (ReferenceEquals(Timer, listener))
                        {
                            ++removeCandidateCount;
                        }
                        else if (listener != null)
                        {
                            ++newListenerCount;
                        }
                    }
                }

                if (removeCandidateCount == 0)
                {
                    GC.KeepAlive(this);
                    return m_listeners.Length;
                }

                // No other live timer remains, so the list becomes null rather than an empty array
                // and 0 is returned.
                if (newListenerCount == 0)
                {
                    m_listeners = null;
                    GC.KeepAlive(this);
                    return 0;
                }

                var newListeners = new WeakReference<UIATimer>[newListenerCount];
                int newListenerIndex = 0;

                for (int i = 0; i < m_listeners.Length; ++i)
                {
                    listeners = m_listeners;
                    var wr = m_listeners[i];

                    if (wr != null)
                    {
                        var listener = wr.TryGetTarget();
                        if (!ReferenceEquals(Timer, listener) && listener != null)
                        {
                            newListeners[newListenerIndex] = wr;
                            ++newListenerIndex;
                        }
                    }
                }

                m_listeners = newListeners;
                GC.KeepAlive(this);
                return m_listeners.Length;
            }
        }

        private void DisposeManagedResources()
        {
            this.m_listeners = null;
            DisposeNativeResources();
        }

        public unsafe bool IsDisposed { [return: MarshalAs(UnmanagedType.U1)] get { return (m_pTimer == null) ? true : false; } }

        /// <summary>
        /// Calls RaisePreUpdate on each live timer that reports pre-update subscribers. Handlers
        /// run after m_sync is released, so an Add or Remove made meanwhile only affects the next
        /// call.
        /// </summary>
        internal void RelayPreUpdate()
        {
            WeakReference<UIATimer>[] listeners = null;

            lock (m_sync)
            {
                listeners = m_listeners;
            }

            if (listeners == null)
            {
                GC.KeepAlive(this);
                return;
            }

            for (int i = 0; i < listeners.Length; ++i)
            {
                WeakReference<UIATimer> wr = listeners[i];

                if (wr != null)
                {
                    UIATimer listener = wr.TryGetTarget();

                    if ((listener != null) && listener.HasPreUpdateListeners())
                    {
                        listener.RaisePreUpdate();
                    }
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Works like RelayPreUpdate, but for post-update subscribers.
        /// </summary>
        internal void RelayPostUpdate()
        {
            WeakReference<UIATimer>[] listeners = null;

            lock (m_sync)
            {
                listeners = m_listeners;
            }

            if (listeners == null)
            {
                GC.KeepAlive(this);
                return;
            }

            for (int i = 0; i < listeners.Length; ++i)
            {
                WeakReference<UIATimer> wr = listeners[i];

                if (wr != null)
                {
                    UIATimer listener = wr.TryGetTarget();

                    if ((listener != null) && listener.HasPostUpdateListeners())
                    {
                        listener.RaisePostUpdate();
                    }
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// One pooled args object is created only when the first interested timer is found. Every
        /// timer in this pass shares it, and the finally block frees it even if a handler throws.
        /// If no timer subscribes, none is created.
        /// </summary>
        internal void RelayRenderingTooSlow(uint framesPerSecond)
        {
            var listeners = (WeakReference<UIATimer>[])null;

            lock (m_sync)
            {
                listeners = m_listeners;
            }

            if (listeners == null)
            {
                GC.KeepAlive(this);
                return;
            }

            RenderingTooSlowEventArgs renderingArgs = null;
            try
            {
                for (int i = 0; i < listeners.Length; ++i)
                {
                    var wr = listeners[i];

                    if (wr != null)
                    {
                        var listener = wr.TryGetTarget();

                        if ((listener != null) && listener.HasRenderingTooSlowListeners())
                        {
                            if (renderingArgs == null)
                            {
                                renderingArgs = PooledEventArgs<RenderingTooSlowEventArgs, int>.Get((int)framesPerSecond);
                            }

                            listener.RaiseRenderingTooSlow(renderingArgs);
                        }
                    }
                }
            }
            finally
            {
                DisposableUtil.Free(ref renderingArgs);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// disposing is true when called from Dispose(). False is the finalizer path, where only
        /// native resources are released because managed references may already be finalized.
        /// </summary>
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
            // Cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
