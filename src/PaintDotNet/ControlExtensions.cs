/*
 * Extension helpers for WinForms controls: thread-access checks, service and parent lookup along
 * the parent chain, tree walks, offset-based coordinate conversion for double-precision points and
 * rectangles, and a layout-suspension scope. QueueUpdateImpl batches repaint requests.
 * QueueUpdate, called on the captured UI thread, enqueues a control and action pair and enables a
 * timer with a 33 ms interval. Each tick drains the queue and invalidates or updates each live
 * control, and the timer switches itself off once the queue has stayed empty past a short grace
 * window. The static constructor must run on the main UI thread, which InitializeFromMainUIThread
 * triggers, and ShutdownQueueUpdate disposes the timer.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace PaintDotNet
{
    internal static class ControlExtensions
    {
        /// <summary>
        /// Binds by name to Control's non-public get_DesiredVisibility getter via UnsafeAccessor,
        /// so the runtime resolves it on the first call rather than at compile time.
        /// </summary>
        [UnsafeAccessor(UnsafeAccessorKind.Method, Name="get_DesiredVisibility")]
        private static extern bool ControlGetDesiredVisibility(Control self);

        private static class QueueUpdateImpl
        {
            private const int updateFrameRate = 30;
            /// <summary>
            /// 30 fps gives (1/30)*1000 = 33.33..., which the int cast truncates to 33 ms.
            /// </summary>
            private const int updateIntervalMs = (int)((1.0 / updateFrameRate) * 1000.0);
            /// <summary>
            /// Counts calls to Initialize, so a call after the first can be detected atomically.
            /// </summary>
            private static int initCount = 0;
            public static readonly Thread updateThread;
            public static IWaitableTimerTimerThread? updateTimer;
            /// <summary>
            /// This is a moving deadline. Each dequeued entry pushes it to now +
            /// stopUpdatesTimeSpan (2 * 33 = 66 ms), and the timer is disabled only after the
            /// deadline has passed with an empty queue.
            /// </summary>
            public static DateTime stopUpdatesTimeUtc;
            public static readonly TimeSpan stopUpdatesTimeSpan = TimeSpan.FromMilliseconds(updateIntervalMs * 2);
            
            /// <summary>
            /// Pending (control, action) pairs, filled by QueueUpdate and drained by
            /// OnUpdateTimerTick, both on updateThread.
            /// </summary>
            public static readonly ConcurrentDequeSet<(Control Control, ControlUpdateAction Action)> controlsToUpdate;

            /// <summary>
            /// Runs before the first use of any QueueUpdateImpl member. The thread it runs on
            /// becomes updateThread, and every later QueueUpdate and tick must come from that same
            /// thread or it throws.
            /// </summary>
            static QueueUpdateImpl()
            {
                if (!ThreadUtil.IsOnUIThread)
                {
                    throw new InvalidOperationException("Must be initialized from the main UI thread");
                }

                updateThread = Thread.CurrentThread;
                controlsToUpdate = new();
                updateTimer = TimerThread.CreateUsingWaitableTimer(
                    "ControlUpdateTimer",
                    updateIntervalMs,
                    TimerThreadResolutionOption.System,
                    null);
                // QueueUpdate enables the timer when it enqueues work, and the tick handler
                // disables it when idle.
                updateTimer.Tick += OnUpdateTimerTick;
            }

            /// <summary>
            /// Calling this touches the class, which runs the static constructor and its UI-thread
            /// check on the calling thread. The Interlocked counter makes any call after the first
            /// throw.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void Initialize()
            {
                // Assert that we haven't been invoked before
                if (Interlocked.Increment(ref initCount) != 1)
                {
                    throw new AlreadyInitializedException();
                }
            }

            /// <summary>
            /// Non-critical exceptions from Dispose are swallowed so shutdown can continue, and
            /// critical ones are rethrown.
            /// </summary>
            public static void ShutdownUpdateTimer()
            {
                try
                {
                    updateTimer?.Dispose();
                }
                catch (Exception ex)
                {
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }
                }
            }

            /// <summary>
            /// Controls without a created handle, or already disposed, are ignored silently. When
            /// no form of the application is active, nothing is deferred: the control is
            /// invalidated at once so it repaints through normal painting.
            /// </summary>
            public static void QueueUpdate(Control control, ControlUpdateAction action = ControlUpdateAction.Update)
            {
                // Rejects calls made off the thread captured by the static constructor.
                if (!ReferenceEquals(Thread.CurrentThread, updateThread))
                {
                    throw new InvalidOperationException();
                }

                if (control.IsHandleCreated && !control.IsDisposed)
                {
                    control.VerifyThreadAccess();

                    if (Form.ActiveForm is null)
                    {
                        control.Invalidate(action.HasFlag(ControlUpdateAction.InvalidateWithChildren));
                        return;
                    }

                    // Deferral needs both an existing timer and the installed
                    // PdnSynchronizationContext. Otherwise it falls back to immediate
                    // invalidation.
                    if (updateTimer is not null && PdnSynchronizationContext.Instance is { IsInstalled: true })
                    {
                        controlsToUpdate.TryEnqueue((control, action));

                        // The timer is enabled only when idle, so several calls within one
                        // interval share the next tick.
                        if (!updateTimer.IsEnabled)
                        {
                            updateTimer.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // When the synchronization context is no longer installed, the timer is
                        // released through DisposableUtil.Free before the fallback invalidation.
                        if (PdnSynchronizationContext.Instance is not { IsInstalled: true })
                        {
                            DisposableUtil.Free(ref updateTimer);
                        }

                        control.Invalidate(action.HasFlag(ControlUpdateAction.InvalidateWithChildren));
                    }
                }
            }

            /// <summary>
            /// Runs one drain pass per tick on updateThread.
            /// </summary>
            private static void OnUpdateTimerTick(object? sender, TimerThreadTickEventArgs e)
            {
                using BeginEventScope btd = Systrace.BeginEvent("ControlExtensions::OnUpdateTimerTick");

                if (!ReferenceEquals(Thread.CurrentThread, updateThread))
                {
                    throw new InvalidOperationException();
                }

                // Captured once, so every entry in this pass is treated the same way.
                bool isFormActive = Form.ActiveForm is not null;
                // The count snapshot bounds the loop to entries present at the start. Anything
                // enqueued during an Update call waits for the next tick. Example: with 3 queued
                // entries, one of which re-queues itself, this pass dequeues 3 and the re-queued
                // entry runs next tick.
                int ctuCount = controlsToUpdate.Count;

                while (ctuCount > 0 && controlsToUpdate.TryDequeue(out var entry))
                {
                    --ctuCount;

                    // Controls may have been disposed, or lost their handle, since they were
                    // queued; such entries are skipped.
                    if (entry.Control.IsHandleCreated && !entry.Control.IsDisposed)
                    {
                        if (entry.Action.HasFlag(ControlUpdateAction.Invalidate))
                        {
                            entry.Control.Invalidate(entry.Action.HasFlag(ControlUpdateAction.InvalidateWithChildren));
                        }

                        // Control.Update paints pending invalid regions synchronously, and that is
                        // done only while a form is active. Otherwise the control is just
                        // invalidated and painted later.
                        if (entry.Action.HasFlag(ControlUpdateAction.Update))
                        {
                            if (isFormActive)
                            {
                                using BeginEventScope updateSc = Systrace.BeginEvent(entry.Control.GetType().Name);
                                entry.Control.Update();
                            }
                            else
                            {
                                entry.Control.Invalidate(entry.Action.HasFlag(ControlUpdateAction.InvalidateWithChildren));
                            }
                        }
                    }

                    // Set after every dequeued entry, skipped ones included, so the timer keeps
                    // ticking for 66 ms after the last work.
                    stopUpdatesTimeUtc = DateTime.UtcNow + stopUpdatesTimeSpan;
                }

                // The timer is turned off only when the grace window has passed and nothing is
                // pending. QueueUpdate turns it back on.
                if (updateTimer is not null &&
                    DateTime.UtcNow >= stopUpdatesTimeUtc &&
                    controlsToUpdate.Count == 0)
                {
                    updateTimer.IsEnabled = false;
                }

                // Same teardown as in QueueUpdate, for when the synchronization context is no
                // longer installed.
                if (PdnSynchronizationContext.Instance is not { IsInstalled: true })
                {
                    DisposableUtil.Free(ref updateTimer);
                }
            }
        }

        /// <summary>
        /// Call once, from the main UI thread, so the update thread is captured there. A second
        /// call throws AlreadyInitializedException.
        /// </summary>
        public static void InitializeFromMainUIThread()
        {
            QueueUpdateImpl.Initialize();
        }

        /// <summary>
        /// With the default action (Update only), a tick calls Control.Update while a form is
        /// active and invalidates the control otherwise.
        /// </summary>
        public static void QueueUpdate(this Control control, ControlUpdateAction action = ControlUpdateAction.Update)
        {
            QueueUpdateImpl.QueueUpdate(control, action);
        }

        public static void ShutdownQueueUpdate()
        {
            QueueUpdateImpl.ShutdownUpdateTimer();
        }

        /// <summary>
        /// Yields the same value as Control.InvokeRequired. CheckThreadAccess and
        /// VerifyThreadAccess are built on it.
        /// </summary>
        public static bool InvokeRequired2(this Control c)
        {
            bool invokeRequired = c.InvokeRequired;

            if (invokeRequired)
            {
                return true;
            }

            return invokeRequired;
        }

        public static bool CheckThreadAccess(this Control c)
        {
            return !InvokeRequired2(c);
        }

        /// <summary>
        /// Throws instead of marshalling; callers on other threads must invoke onto the control's
        /// thread themselves.
        /// </summary>
        public static void VerifyThreadAccess(this Control c)
        {
            if (InvokeRequired2(c))
            {
                throw new InvalidOperationException("Control is being accessed from the wrong thread");
            }
        }

        /// <summary>
        /// The message combines type and Name, e.g. "Button(okButton)".
        /// </summary>
        public static void VerifyNotDisposed(this Control c)
        {
            if (c.IsDisposed)
            {
                throw new ObjectDisposedException(c.GetType().Name + "(" + c.Name + ")");
            }
        }

        public static bool GetDesiredVisibility(this Control control)
        {
            return ControlGetDesiredVisibility(control);
        }

        /// <summary>
        /// Walks from the control itself up through its parents, asking each one that implements
        /// IServiceProvider. The first non-null service wins, so the nearest provider shadows outer
        /// ones. Returns null once the top of the chain is passed.
        /// </summary>
        public static T? FindUIService<T>(this Control control)
            where T : class
        {
            Control? c = control;

            while (c is not null)
            {
                if (c is IServiceProvider sp)
                {
                    T? service = sp.GetService<T>();

                    if (service is not null)
                    {
                        return service;
                    }
                }

                c = c.Parent;
            }

            return null;
        }

        /// <summary>
        /// Unlike FindUIService, this starts at the parent, so the control itself is never returned
        /// even if it is a T.
        /// </summary>
        public static T? FindParent<T>(this Control control)
            where T : class
        {
            Control? c = control.Parent;

            while (c is not null)
            {
                if (c is T t)
                {
                    return t;
                }

                c = c.Parent;
            }

            return null;
        }

        public static Size GetPreferredSize(this Control control, int width, int height)
        {
            return control.GetPreferredSize(new Size(width, height));
        }

        /// <summary>
        /// Post-order: visible children are laid out before their parent, and hidden children are
        /// skipped along with their whole subtrees. A null affectedProperty is passed down and used
        /// as an empty string.
        /// </summary>
        public static void PerformLayoutRecursiveDepthFirst(this Control control, string? affectedProperty = null)
        {
            if (control.Controls.Count > 0)
            {
                foreach (Control child in control.Controls)
                {
                    if (child.Visible)
                    {
                        PerformLayoutRecursiveDepthFirst(child, affectedProperty ?? string.Empty);
                    }
                }
            }

            control.PerformLayout(control, affectedProperty ?? string.Empty);
        }

        /// <summary>
        /// Validation sits in this non-iterator wrapper, so a null control throws at the call
        /// rather than on the first MoveNext.
        /// </summary>
        public static IEnumerable<Control> EnumerateControlsDepthFirst(this Control control, bool includeRoot = false)
        {
            Validate.IsNotNull(control);
            return EnumerateControlsDepthFirstImpl(control, includeRoot);
        }

        /// <summary>
        /// Pre-order: each child is yielded before its own descendants, through one nested iterator
        /// per depth level.
        /// </summary>
        private static IEnumerable<Control> EnumerateControlsDepthFirstImpl(Control control, bool includeRoot)
        {
            if (includeRoot)
            {
                yield return control;
            }

            if (control.Controls.Count > 0)
            {
                foreach (Control child in control.Controls)
                {
                    foreach (Control c in EnumerateControlsDepthFirstImpl(child, true))
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty array when there is nothing to yield, which skips allocating the
        /// iterator.
        /// </summary>
        public static IEnumerable<Control> EnumerateControlsBreadthFirst(this Control control, bool includeRoot = false)
        {
            if (!includeRoot && control.Controls.Count == 0)
            {
                return Array.Empty<Control>();
            }
            else
            {
                return EnumerateControlsBreadthFirstImpl(control, includeRoot);
            }
        }

        /// <summary>
        /// Level-order walk using the Deque as a FIFO queue. Example: a root with children A and B,
        /// where A has child A1, yields A, B, A1 (preceded by the root when includeRoot is true).
        /// </summary>
        private static IEnumerable<Control> EnumerateControlsBreadthFirstImpl(this Control control, bool includeRoot)
        {
            if (includeRoot)
            {
                yield return control;
            }

            if (control.Controls.Count > 0)
            {
                Deque<Control> dq = new();

                for (int i = 0, count = control.Controls.Count; i < count; ++i)
                {
                    dq.Enqueue(control.Controls[i]);
                }

                while (dq.TryDequeue(out Control? c))
                {
                    yield return c;

                    for (int i = 0, count = c.Controls.Count; i < count; ++i)
                    {
                        dq.Enqueue(c.Controls[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search starting with c itself, returning the first control whose Focused is
        /// true, or null if no control in the subtree has focus.
        /// </summary>
        public static Control? FindFocus(this Control c)
        {
            if (c.Focused)
            {
                return c;
            }

            for (int i = 0; i < c.Controls.Count; ++i)
            {
                Control? c2 = FindFocus(c.Controls[i]);

                if (c2 is not null)
                {
                    return c2;
                }
            }

            return null;
        }

        /// <summary>
        /// Visits the whole subtree without stopping early, and returns true if the control or any
        /// descendant has Capture set.
        /// </summary>
        public static bool IsMouseCapturedSlow(this Control control)
        {
            bool recursiveOrValue = false;

            recursiveOrValue |= control.Capture;

            foreach (Control child in control.Controls)
            {
                recursiveOrValue |= child.IsMouseCapturedSlow();
            }

            return recursiveOrValue;
        }

        /// <summary>
        /// PointToClient of screen (0,0) yields the screen-to-client offset, so adding it
        /// translates the rect while keeping its size. Example: with the client origin at screen
        /// (100,50), the offset is (-100,-50), and a screen rect at (110,60) maps to (10,10).
        /// </summary>
        public static RectDouble RectangleToClient(this Control control, RectDouble screenRect)
        {
            var controlOrigin = control.PointToClient(new Point(0, 0));
            return new RectDouble(
                screenRect.X + controlOrigin.X,
                screenRect.Y + controlOrigin.Y,
                screenRect.Width,
                screenRect.Height);
        }

        /// <summary>
        /// PointToScreen of client (0,0) is the client origin in screen coordinates; adding it
        /// translates the rect and leaves its size unchanged.
        /// </summary>
        public static RectDouble RectangleToScreen(this Control control, RectDouble clientRect)
        {
            var controlOrigin = control.PointToScreen(new Point(0, 0));
            return new RectDouble(
                clientRect.X + controlOrigin.X,
                clientRect.Y + controlOrigin.Y,
                clientRect.Width,
                clientRect.Height);
        }

        /// <summary>
        /// Same offset approach as RectangleToClient, applied to a single point.
        /// </summary>
        public static Point2Double PointToClient(this Control control, Point2Double screenPt)
        {
            var controlOrigin = control.PointToClient(new Point(0, 0));
            return new Point2Double(
                screenPt.X + controlOrigin.X,
                screenPt.Y + controlOrigin.Y);
        }

        /// <summary>
        /// Adds the control's screen origin to the client point.
        /// </summary>
        public static Point2Double PointToScreen(this Control control, Point2Double clientPt)
        {
            var controlOrigin = control.PointToScreen(new Point(0, 0));
            return new Point2Double(
                clientPt.X + controlOrigin.X,
                clientPt.Y + controlOrigin.Y);
        }

        /// <summary>
        /// Calls SuspendLayout on construction and ResumeLayout once on Dispose. Dispose clears the
        /// field, so a repeated Dispose on the same instance does nothing, but each struct copy
        /// keeps its own field.
        /// </summary>
        internal struct SuspendLayoutScope
            : IDisposable
        {
            private Control? control;
            private readonly bool performLayoutOnResume;

            public SuspendLayoutScope(Control control, bool performLayoutOnResume)
            {
                // Extremely important: this can be a value object!

                this.control = Validate.IsNotNull(control);
                this.performLayoutOnResume = performLayoutOnResume;
                this.control.SuspendLayout();
            }

            public void Dispose()
            {
                if (control is not null)
                {
                    control.ResumeLayout(performLayoutOnResume);
                    control = null;
                }
            }
        }

        /// <summary>
        /// Returns a <see cref="SuspendLayoutScope"/>, which can be used in a using() statement.
        /// <see cref="Control.SuspendLayout()"/> is invoked, saving you from typing it. At the
        /// end of the scope, <see cref="Control.ResumeLayout()"/> will be invoked.
        /// </summary>
        /// <param name="control">The control to operate on.</param>
        /// <returns>An object to be used in a using() statement.</returns>
        internal static SuspendLayoutScope UseSuspendLayout(this Control control)
        {
            // Passes true, so pending layout runs when the scope ends.
            return new SuspendLayoutScope(control, true);
        }

        /// <summary>
        /// Returns a <see cref="SuspendLayoutScope"/>, which can be used in a using() statement.
        /// <see cref="Control.SuspendLayout()"/> is invoked, saving you from typing it. At the
        /// end of the scope, <see cref="Control.ResumeLayout()"/> will be invoked.
        /// </summary>
        /// <param name="control">The control to operate on.</param>
        /// <returns>An object to be used in a using() statement.</returns>
        internal static SuspendLayoutScope UseSuspendLayout(this Control control, bool performLayoutOnResume)
        {
            // Passing false resumes layout without forcing an immediate layout pass.
            return new SuspendLayoutScope(control, performLayoutOnResume);
        }
    }
}
