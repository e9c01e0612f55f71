/*
 * Exposes a manager's StatusChanged event and raises it on behalf of an event manager that relays
 * native status changes. Subscriptions are combined into one delegate field under m_sync. Raising
 * copies that delegate under the lock and invokes the copy outside it, so handlers run without the
 * lock held. Disposing clears the delegate and unregisters this manager from
 * UIAManagerEventManager before the base class disposes.
 */
using System;
using PaintDotNet.Animation;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal partial class UIAManager
        : UIAObject,
          IAnimationManager
    {
        private readonly object m_sync;
        private unsafe IUIAnimationManager* m_pManager;
        private ValueChangedEventHandler<AnimationManagerStatus>? m_statusChangedHandler;

        /// <summary>
        /// Reads the field without the lock; the relay calls this to skip building event args when
        /// nobody has subscribed.
        /// </summary>
        internal bool HasStatusChangedListeners()
        {
            var result = m_statusChangedHandler is not null;
            GC.KeepAlive(this);
            return result;
        }

        internal void RaiseStatusChanged(ValueChangedEventArgs<AnimationManagerStatus> e)
        {
            ValueChangedEventHandler<AnimationManagerStatus>? statusChangedHandler = null;

            lock (m_sync)
            {
                statusChangedHandler = m_statusChangedHandler;
            }

            // Delegates are immutable, so the copy stays the same even if another thread
            // subscribes or unsubscribes meanwhile.
            statusChangedHandler?.Invoke(this, e);
        }

        private void Dispose_StatusChanged()
        {
            m_statusChangedHandler = null;
            Dispose_StatusChanged_UnregisterListeners();
        }

        private void Dispose_StatusChanged_UnregisterListeners()
        {
            UIAManagerEventManager.Unregister(this);
        }

        public event ValueChangedEventHandler<AnimationManagerStatus> StatusChanged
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
                    // Runs in finally, so the base class still disposes if unregistering throws.
                    base.Dispose(true);
                }
            }
            else
            {
                // The finalizer path leaves the managed delegate alone and only unregisters.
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
