/*
 * Gives the timer three events, PreUpdate, PostUpdate and RenderingTooSlow, each stored as one
 * delegate field that the accessors combine or remove under m_sync. The internal Has…Listeners
 * checks and Raise… methods let callers skip idle events and raise the rest. Each raise copies the
 * delegate under the lock and invokes the copy outside it. Disposing clears all three delegates
 * and unregisters the timer from UIATimerEventManager before the base class disposes.
 */
using PaintDotNet.Animation;
using System;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    partial class UIATimer
        : IAnimationTimer
    {
        private EventHandler? m_preUpdateHandler = null;
        private EventHandler? m_postUpdateHandler = null;
        private RenderingTooSlowEventHandler? m_renderingTooSlowHandler = null;

        /// <summary>
        /// These checks read the fields without the lock; callers can use them to skip work when an
        /// event has no subscribers.
        /// </summary>
        internal bool HasPreUpdateListeners()
        {
            var result = m_preUpdateHandler is not null;
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Invoking a copy taken under the lock means handlers run without m_sync held, and a
        /// concurrent unsubscribe cannot change the list being invoked.
        /// </summary>
        internal void RaisePreUpdate()
        {
            EventHandler? preUpdateHandler = null;

            lock (m_sync)
            {
                preUpdateHandler = m_preUpdateHandler;
            }

            preUpdateHandler?.Invoke(this, EventArgs.Empty);
        }

        internal bool HasPostUpdateListeners()
        {
            var result = m_postUpdateHandler is not null;
            GC.KeepAlive(this);
            return result;
        }

        internal void RaisePostUpdate()
        {
            EventHandler? postUpdateHandler = null;

            lock (m_sync)
            {
                postUpdateHandler = m_postUpdateHandler;
            }

            postUpdateHandler?.Invoke(this, EventArgs.Empty);
        }

        internal bool HasRenderingTooSlowListeners()
        {
            var result = m_renderingTooSlowHandler is not null;
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The args come from the caller and are passed unchanged to every handler.
        /// </summary>
        internal void RaiseRenderingTooSlow(RenderingTooSlowEventArgs e)
        {
            RenderingTooSlowEventHandler? renderingTooSlowHandler = null;

            lock (m_sync)
            {
                renderingTooSlowHandler = m_renderingTooSlowHandler;
            }

            renderingTooSlowHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Called only on the disposing path; clearing the fields first drops every subscriber
        /// before unregistering.
        /// </summary>
        private void Dispose_Events()
        {
            m_preUpdateHandler = null;
            m_postUpdateHandler = null;
            m_renderingTooSlowHandler = null;
            Dispose_UnregisterEvents();
        }

        private void Dispose_UnregisterEvents()
        {
            UIATimerEventManager.Unregister(this);
        }

        /// <summary>
        /// Delegate += and -= build new delegates, so the lock only serializes these updates
        /// against each other and against the copies taken by the raise methods.
        /// </summary>
        public event EventHandler PreUpdate
        {
            add
            {
                lock (m_sync)
                {
                    m_preUpdateHandler += value;
                }

                GC.KeepAlive(this);
            }

            remove
            {
                lock (m_sync)
                {
                    m_preUpdateHandler -= value;
                }

                GC.KeepAlive(this);
            }
        }

        public event EventHandler PostUpdate
        {
            add
            {
                lock (m_sync)
                {
                    m_postUpdateHandler += value;
                }

                GC.KeepAlive(this);
            }

            remove
            {
                lock (m_sync)
                {
                    m_postUpdateHandler -= value;
                }

                GC.KeepAlive(this);
            }
        }

        public event RenderingTooSlowEventHandler RenderingTooSlow
        {
            add
            {
                lock (m_sync)
                {
                    m_renderingTooSlowHandler += value;
                }

                GC.KeepAlive(this);
            }

            remove
            {
                lock (m_sync)
                {
                    m_renderingTooSlowHandler -= value;
                }

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// base.Dispose runs in finally, so the base class still disposes if unregistering throws.
        /// The finalizer path leaves the managed delegates alone and only unregisters.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Dispose_Events();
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
                    Dispose_UnregisterEvents();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
