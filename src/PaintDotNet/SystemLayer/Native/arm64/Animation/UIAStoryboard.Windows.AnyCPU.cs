/*
 * Wraps a native animation storyboard and exposes two managed events, Updated and StatusChanged,
 * whose delegates are guarded by m_sync. When a native callback arrives, the storyboard event
 * manager first calls HasUpdatedListeners or HasStatusChangedListeners on each live wrapper and
 * then the matching Raise method. Each Raise method copies the delegate under the lock and invokes
 * the copy outside it. Disposal clears both delegates before unregistering from the event manager.
 */
using PaintDotNet.Animation;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal partial class UIAStoryboard
        : UIAObject,
          IAnimationStoryboard
    {
        /// <summary>
        /// Guards both event delegates in the accessors and the Raise methods; the Has...Listeners
        /// checks read the fields without it.
        /// </summary>
        private readonly object m_sync;
        private unsafe IUIAnimationStoryboard* m_pStoryboard;
        private unsafe IUIAnimationStoryboardEventHandler* m_pEventHandler;
        private EventHandler? m_updatedHandler = null;
        private ValueChangedEventHandler<AnimationStoryboardStatus>? m_statusChangedHandler = null;

        /// <summary>
        /// Read without the lock; RaiseUpdated takes the lock when it fetches the delegate.
        /// </summary>
        internal bool HasUpdatedListeners()
        {
            var result = m_updatedHandler is not null;
            GC.KeepAlive(this);
            return result;
        }

        internal void RaiseUpdated()
        {
            EventHandler? updatedHandler = null;

            // Delegates are immutable, so the copied value stays fixed; a handler removed after
            // this point still runs once, and a handler may change subscriptions during the
            // callback without waiting on the lock.
            lock (m_sync)
            {
                updatedHandler = m_updatedHandler;
            }

            // The sender is this wrapper, not the native storyboard, and every call shares
            // EventArgs.Empty.
            updatedHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lets the relay skip creating the shared status args when no wrapper has subscribers.
        /// </summary>
        internal bool HasStatusChangedListeners()
        {
            var result = m_statusChangedHandler is not null;
            GC.KeepAlive(this);
            return result;
        }

        internal void RaiseStatusChanged(ValueChangedEventArgs<AnimationStoryboardStatus> e)
        {
            ValueChangedEventHandler<AnimationStoryboardStatus>? statusChangedHandler = null;

            lock (m_sync)
            {
                statusChangedHandler = m_statusChangedHandler;
            }

            // The args object is shared with other wrappers and freed by the relay afterwards, so
            // handlers must not store it.
            statusChangedHandler?.Invoke(this, e);
        }



        /// <summary>
        /// Both events are cleared before unregistering, so a relay racing with disposal raises
        /// nothing.
        /// </summary>
        private void Dispose_StatusChanged()
        {
            m_updatedHandler = null;
            m_statusChangedHandler = null;

            Dispose_StatusChanged_UnregisterListeners();
        }

        private void Dispose_StatusChanged_UnregisterListeners()
        {
            UIAStoryboardEventManager.Unregister(this);
        }

        public event EventHandler? Updated
        {
            add
            {
                lock (m_sync)
                {
                    // Combining with a null value leaves the delegate unchanged.
                    m_updatedHandler += value;
                }

                // Keeps the wrapper reachable until the accessor returns, so its finalizer cannot
                // run and unregister it partway through.
                GC.KeepAlive(this);
            }

            remove
            {
                lock (m_sync)
                {
                    // Removing the last handler leaves null, so HasUpdatedListeners then reports
                    // false and relays skip this wrapper.
                    m_updatedHandler -= value;
                }

                GC.KeepAlive(this);
            }
        }

        public event ValueChangedEventHandler<AnimationStoryboardStatus>? StatusChanged
        {
            add
            {
                lock (m_sync)
                {
                    m_statusChangedHandler += value;
                }

                GC.KeepAlive(this);
            }

            remove
            {
                lock (m_sync)
                {
                    m_statusChangedHandler -= value;
                }

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Same ordering as the manager: the finalizer path only unregisters, and the base is
        /// always disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Dispose_StatusChanged();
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
                    Dispose_StatusChanged_UnregisterListeners();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
