/*
 * Fans out status changes of one native animation manager to the managed UIAManager objects
 * registered for it. Listeners are held as weak references in an array that Add and Remove never
 * change in place. Each of them builds a new array under m_sync and swaps it in, dropping entries
 * whose targets were collected. RelayStatusChanged takes that array under the lock and walks it
 * without the lock, raising StatusChanged on each live manager that has subscribers. Disposing
 * clears the array and unregisters; the finalizer path only unregisters.
 */
using PaintDotNet.Animation;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal partial class UIAManagerEventManager
        : IIsDisposed
    {
        // This object just exists to be the lock for sync operations
        private static readonly object s_sync = new object();

        // This is used to get a UIAManagerEventManager for a given IUIAnimationManager COM object.
        // You must take s_sync before using this object.
        private static readonly Dictionary<IntPtr, UIAManagerEventManager> s_eventManagerMap =
            new Dictionary<IntPtr, UIAManagerEventManager>();

        // This object is used as the lock object for all sync operations
        private readonly object m_sync;

        /// <summary>
        /// Registers a manager once; a second Add with the same object returns without change.
        /// Example: with [A, collected, B], adding C counts 2 live entries, allocates 3 slots and
        /// yields [A, B, C].
        /// </summary>
        private void Add(UIAManager Manager)
        {
            Validate.IsNotNull(Manager, nameof(Manager));

            lock (m_sync)
            {
                // Make sure that the animator object is not already registered
                int registeredCount = 0;

                if (m_listeners is not null)
                {
                    for (int i = 0; i < m_listeners.Length; ++i)
                    {
                        var existingRef = m_listeners[i];
                        if (existingRef is not null)
                        {
                            UIAManager? existing = existingRef.TryGetTarget();
                            if (object.ReferenceEquals(Manager, existing))
                            {
                                GC.KeepAlive(this);
                                return;
                            }
                            else if (existing is not null)
                            {
                                ++registeredCount;
                            }
                        }
                    }
                }

                ++registeredCount;

                // A target collected between the counting pass and the copy pass leaves a trailing
                // null slot, which is why every loop over the array checks for null entries.
                var newListeners = new WeakReference<UIAManager>[registeredCount];

                int index = 0;

                if (m_listeners is not null)
                {
                    for (int i = 0; i < m_listeners.Length; ++i)
                    {
                        var existingRef = m_listeners[i];
                        if (existingRef is not null && existingRef.TryGetTarget() is not null)
                        {
                            newListeners[index] = existingRef;
                            ++index;
                        }
                    }
                }

                newListeners[index] = new WeakReference<UIAManager>(Manager);

                // Swapping in a new array leaves any snapshot that a relay already took untouched.
                m_listeners = newListeners;
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the length of the array left in place. That is 0 when no listeners remain or
        /// none were registered, and the old length, dead entries included, when the manager was
        /// not found. Otherwise it is the count of other live listeners. Example: removing B from
        /// [A, B, collected] counts 1 other live entry, yields [A] and returns 1.
        /// </summary>
        private int Remove(UIAManager Manager)
        {
            Validate.IsNotNull(Manager, "manager");

            lock (m_sync)
            {
                if (m_listeners is null)
                {
                    GC.KeepAlive(this);
                    return 0;
                }
                else
                {
                    int listenerCount = 0;

                    bool foundMe = false;

                    for (int i = 0; i < m_listeners.Length; ++i)
                    {
                        var listenerRef = m_listeners[i];
                        if (listenerRef is not null)
                        {
                            var listener = listenerRef.TryGetTarget();
                            if (object.ReferenceEquals(Manager, listener))
                            {
                                foundMe = true;
                            }
                            else if (listener is not null)
                            {
                                ++listenerCount;
                            }
                        }
                    }

                    if (!foundMe)
                    {
                        GC.KeepAlive(this);
                        return m_listeners.Length;
                    }
                    else if (listenerCount == 0)
                    {
                        // Nulling the array, rather than keeping an empty one, lets relays stop at
                        // their null check.
                        m_listeners = null;
                        GC.KeepAlive(this);
                        return 0;
                    }
                    else
                    {
                        var newListeners = new WeakReference<UIAManager>[listenerCount];

                        int j = 0;
                        for (int i = 0; i < m_listeners.Length; ++i)
                        {
                            var listenerRef = m_listeners[i];
                            if (listenerRef is not null)
                            {
                                var listener = listenerRef.TryGetTarget();
                                if (!object.ReferenceEquals(Manager, listener) && (listener is not null))
                                {
                                    newListeners[j] = listenerRef;
                                    ++j;
                                }
                            }
                        }

                        m_listeners = newListeners;
                        GC.KeepAlive(this);
                        return m_listeners.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Called only from Dispose(true); after it, RelayStatusChanged finds no listeners.
        /// </summary>
        private void Dispose_Listeners()
        {
            m_listeners = null;
            Dispose_UnregisterListeners();
        }

        private unsafe IUIAnimationManager* m_pManager;

        /// <summary>
        /// Disposed means the native manager pointer is null.
        /// </summary>
        public unsafe bool IsDisposed => m_pManager is null;

        private unsafe IUIAnimationManagerEventHandler* m_pEventHandler;

        /// <summary>
        /// Weak references, so being registered here does not keep a UIAManager alive; null or dead
        /// entries are skipped everywhere.
        /// </summary>
        private WeakReference<UIAManager>[]? m_listeners;

        /// <summary>
        /// The parameters come as new then previous, while the event args take previous then new.
        /// </summary>
        internal void RelayStatusChanged(
            UI_ANIMATION_MANAGER_STATUS newStatus,
            UI_ANIMATION_MANAGER_STATUS previousStatus)
        {
            WeakReference<UIAManager>[]? listeners = null;

            lock (m_sync)
            {
                listeners = m_listeners;
            }

            // No listeners? Nothing to do...
            if (listeners is null)
            {
                GC.KeepAlive(this);
                return;
            }

            // Created only once the first live listener with subscribers is found, then shared by
            // all of them; the casts map the native status to AnimationManagerStatus by numeric
            // value.
            ValueChangedEventArgs<AnimationManagerStatus>? changedEventArgs = null;

            try
            {
                // Compute the changed event args once so we don't have to do it for each listener
                // Also, we can skip it if there are no listeners
                for (int i = 0; i < listeners.Length; ++i)
                {
                    var listenerRef = listeners[i];
                    if (listenerRef is null)
                    {
                        continue;
                    }

                    var listener = listenerRef.TryGetTarget();

                    if (listener is null || !listener.HasStatusChangedListeners())
                    {
                        continue;
                    }

                    changedEventArgs ??= ValueChangedEventArgs.Get(
                        (AnimationManagerStatus)previousStatus,
                        (AnimationManagerStatus)newStatus);

                    listener.RaiseStatusChanged(changedEventArgs);
                }
            }
            finally
            {
#pragma warning disable IDISP007 // Don't dispose injected
                // Runs after every listener was raised, or when one throws, so the shared args are
                // released once.
                DisposableUtil.Free(ref changedEventArgs);
#pragma warning restore IDISP007 // Don't dispose injected
            }

// Keeps this object reachable to here so its finalizer cannot unregister it while the relay is
// still running.
GC.KeepAlive(this);
        }


        /// <summary>
        /// Disposing clears the managed listener array before unregistering; a finalizer run only
        /// unregisters and leaves managed fields alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dispose_Listeners();
            }
            else
            {
                Dispose_UnregisterListeners();
            }
        }

        /// <summary>
        /// Suppressing finalization after cleanup stops the finalizer from unregistering a second
        /// time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

    }
}
