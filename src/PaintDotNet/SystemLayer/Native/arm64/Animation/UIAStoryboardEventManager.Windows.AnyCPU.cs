/*
 * Fans out Updated and StatusChanged notifications of one native storyboard to the managed
 * UIAStoryboard objects registered for it. Registrations live as weak references in an array that
 * Add and Remove replace wholesale under m_sync, pruning entries whose targets were collected.
 * Each relay snapshots the array under the lock and checks that the reporting storyboard pointer
 * matches the one held here. It then raises the event, outside the lock, on every live storyboard
 * that has subscribers. Disposing clears the array and unregisters; the finalizer path only
 * unregisters.
 */
using PaintDotNet.Animation;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal partial class UIAStoryboardEventManager
        : IIsDisposed
    {
        // This object just exists to be the lock for sync operations
        private static readonly object s_sync = new object();

        // This is used to get a UIAStoryboardEventManager for a given IUIAnimationStoryboard COM object.
        // You must take s_sync before using this object.
        private static readonly Dictionary<IntPtr, UIAStoryboardEventManager> s_eventManagerMap =
            new Dictionary<IntPtr, UIAStoryboardEventManager>();

        // This object is used as the lock object for all sync operations
        private readonly object m_sync;

        /// <summary>
        /// Adds a storyboard once; a repeated Add finds it in the first pass and returns. Example:
        /// [S1, collected] plus S2 counts 1 live entry, allocates 2 slots and becomes [S1, S2].
        /// </summary>
        private void Add(UIAStoryboard Storyboard)
        {
            Validate.IsNotNull(Storyboard, "storyboard");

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
                            UIAStoryboard? existing = existingRef.TryGetTarget();
                            if (object.ReferenceEquals(Storyboard, existing))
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

                // Counts the slot for the storyboard being added.
                ++registeredCount;

                var newListeners = new WeakReference<UIAStoryboard>[registeredCount];

                int index = 0;

                if (m_listeners is not null)
                {
                    for (int i = 0; i < m_listeners.Length; ++i)
                    {
                        var existingRef = m_listeners[i];
                        // A target that dies after the first pass is not copied, leaving a null
                        // slot at the end, so readers skip null entries.
                        if (existingRef is not null && existingRef.TryGetTarget() is not null)
                        {
                            newListeners[index] = existingRef;
                            ++index;
                        }
                    }
                }

                newListeners[index] = new WeakReference<UIAStoryboard>(Storyboard);

                // Replacing rather than editing the array means a relay iterating an earlier
                // snapshot never sees it change.
                m_listeners = newListeners;
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the resulting array length. That is 0 if nothing was registered or the
        /// storyboard was the last live one, and the unchanged length, collected entries included,
        /// if it was not registered. Otherwise it is the count of remaining live storyboards.
        /// Example: removing S1 from [S1, S2, S3] finds 2 others, leaves [S2, S3] and returns 2.
        /// </summary>
        private int Remove(UIAStoryboard Storyboard)
        {
            Validate.IsNotNull(Storyboard, "storyboard");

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
                            if (object.ReferenceEquals(Storyboard, listener))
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
                        // A null array, not an empty one, is what the relays test to return early.
                        m_listeners = null;
                        GC.KeepAlive(this);
                        return 0;
                    }
                    else
                    {
                        var newListeners = new WeakReference<UIAStoryboard>[listenerCount];

                        int j = 0;
                        for (int i = 0; i < m_listeners.Length; ++i)
                        {
                            var listenerRef = m_listeners[i];
                            if (listenerRef is not null)
                            {
                                var listener = listenerRef.TryGetTarget();
                                if (!object.ReferenceEquals(Storyboard, listener) && (listener is not null))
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
        /// Called only from Dispose(true); it clears registrations, then unregisters this manager.
        /// </summary>
        private void Dispose_Listeners()
        {
            m_listeners = null;
            Dispose_UnregisterListeners();
        }

        private unsafe IUIAnimationStoryboard* m_pStoryboard;

        /// <summary>
        /// Disposal is judged by the native storyboard pointer being null.
        /// </summary>
        public unsafe bool IsDisposed => m_pStoryboard is null;

        private unsafe IUIAnimationStoryboardEventHandler* m_pEventHandler;

        /// <summary>
        /// Weak references, so registration does not keep a UIAStoryboard alive.
        /// </summary>
        private WeakReference<UIAStoryboard>[]? m_listeners;

        /// <summary>
        /// Updated carries no arguments, so unlike the status relay nothing is allocated or freed
        /// here.
        /// </summary>
        internal unsafe void RelayUpdated(IUIAnimationStoryboard* pStoryboard)
        {
            WeakReference<UIAStoryboard>[]? listeners = null;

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

            // The pointer check runs only when listeners exist. A mismatch with no listeners
            // registered goes unreported; otherwise it throws before any listener is raised.
            if (!NativeUtilities.AreEqual(m_pStoryboard, pStoryboard))
            {
                throw new InvalidOperationException("AnimationStoryboard objects do not match");
            }

            for (int i = 0; i < listeners.Length; ++i)
            {
                var listenerRef = listeners[i];
                if (listenerRef is not null)
                {
                    var listener = listenerRef.TryGetTarget();
                    // Storyboards with no Updated subscribers are skipped rather than raised.
                    if (listener is not null && listener.HasUpdatedListeners())
                    {
                        listener.RaiseUpdated();
                    }
                }
            }

        // Holds this object reachable through the whole loop so its finalizer cannot unregister it
        // midway.
        GC.KeepAlive(this);
        }

        /// <summary>
        /// Parameters arrive as new then previous; the event args below take previous then new.
        /// </summary>
        internal unsafe void RelayStatusChanged(
            IUIAnimationStoryboard* pStoryboard,
            UI_ANIMATION_STORYBOARD_STATUS newStatus,
            UI_ANIMATION_STORYBOARD_STATUS previousStatus)
        {
            WeakReference<UIAStoryboard>[]? listeners = null;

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

            if (!NativeUtilities.AreEqual(m_pStoryboard, pStoryboard))
            {
                throw new InvalidOperationException("AnimationStoryboard objects do not match");
            }

            ValueChangedEventArgs<AnimationStoryboardStatus>? changedEventArgs = null;

            try
            {
                // Compute the changed event args once so we don't have to do it for each listener
                // Also, we can skip if there are no listeners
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

                    // Built lazily for the first live storyboard with subscribers and reused for
                    // the rest; the casts map native statuses to AnimationStoryboardStatus by
                    // numeric value.
                    changedEventArgs ??= ValueChangedEventArgs.Get(
                        (AnimationStoryboardStatus)previousStatus,
                        (AnimationStoryboardStatus)newStatus);

                    listener.RaiseStatusChanged(changedEventArgs);
                }
            }
            finally
            {
#pragma warning disable IDISP007 // Don't dispose injected
                // Releases the shared args once, whether every listener ran or one threw.
                DisposableUtil.Free(ref changedEventArgs);
#pragma warning restore IDISP007 // Don't dispose injected
            }

        // Keeps this object reachable until the relay ends so its finalizer cannot unregister it
        // midway.
        GC.KeepAlive(this);
        }

        /// <summary>
        /// The finalizer path only unregisters and leaves the managed listener array alone.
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
        /// After full cleanup, finalization is suppressed so unregistering does not run again from
        /// the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
