/*
 * Runs a dedicated background thread that waits on a waitable timer. On each expiry it records the
 * stopwatch time and synchronously sends a callback into the SynchronizationContext captured at
 * construction, where OnTick and the Tick event run. IsEnabled and
 * UseHighResolutionTimerWhenEnabled are changed from the owning thread, which VerifyAccess checks,
 * and reach the worker through the isEnabled flag and a manual-reset event. Dispose signals a
 * cancel event, and the worker then disposes its own handles and exits. After each tick the timer
 * is rearmed with the current interval while still enabled.
 */
using System;
using System.Diagnostics;
using System.Threading;
using PaintDotNet.SystemLayer;

namespace PaintDotNet.Threading
{
    internal class TimerThread
        : Threading.ThreadAffinitizedObjectBase,
          IDisposable,
          IIsDisposed
    {
        private bool isDisposed = false;
        private Thread timerThread = null;
        private SynchronizationContext syncContext;
        private SendOrPostCallback sendOrPostCallback = null;
        /// <summary>
        /// Volatile because the worker thread reads it after every expiry while the owning thread
        /// writes it.
        /// </summary>
        private volatile bool isEnabled = false;
        private bool useHighResTimerWhenEnabled = false;
        /// <summary>
        /// Set while enabled; between ticks the worker blocks on it when the timer is disabled.
        /// </summary>
        private ManualResetEvent isEnabledEvent = null;
        /// <summary>
        /// Set by Dispose. Because it sits at index 0 in both waits, it wins whenever it is
        /// signalled together with another handle.
        /// </summary>
        private ManualResetEvent isCancelledEvent = null;
        private int intervalMs = 0;
        private WaitableTimer waitableTimer = null;
        private int count = 0;
        /// <summary>
        /// Present only while enabled with high-resolution mode on; it requests 1 ms timer
        /// resolution until it is freed.
        /// </summary>
        private TimerResolutionScope timerResolutionScope = null;
        private Stopwatch stopwatch;
        private TimeSpan previousTime;
        private TimeSpan currentTime;
        private readonly ProtectedRegion tickRegion = new ProtectedRegion(
            nameof(TimerThread) + "::Tick",
            ProtectedRegionOptions.DisableFiber | ProtectedRegionOptions.FlowToWorkItem);

        /// <summary>
        /// The previous/current time pair is guarded by locking on the callback delegate instance.
        /// </summary>
        private object TimePropertySync => this.sendOrPostCallback;

        /// <summary>
        /// Must be constructed on the thread whose SynchronizationContext should receive ticks,
        /// since Current is captured here. The worker starts at once but blocks until the timer is
        /// enabled or cancelled.
        /// </summary>
        internal TimerThread(string name, int intervalMs, bool useHighResTimerWhenEnabled)
        {
            this.syncContext = SynchronizationContext.Current;
            this.sendOrPostCallback = new SendOrPostCallback(SyncCallback);

            this.waitableTimer = new WaitableTimer(true)
            {
                DueTimeMs = intervalMs,
                PeriodMs = intervalMs
            };
            this.intervalMs = intervalMs;
            this.isEnabled = false;
            this.isEnabledEvent = new ManualResetEvent(false);
            this.useHighResTimerWhenEnabled = useHighResTimerWhenEnabled;
            this.isCancelledEvent = new ManualResetEvent(false);
            this.stopwatch = new Stopwatch();
            this.stopwatch.Start();
            this.previousTime = this.stopwatch.Elapsed;
            this.currentTime = this.previousTime;

            // Highest priority helps the waits wake promptly. As a background thread it does not
            // keep the process alive.
            this.timerThread = new Thread(ThreadProc)
            {
                IsBackground = true,
                Priority = ThreadPriority.Highest,
                Name = name
            };

            this.timerThread.Start();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Marks the object disposed first, so a tick already in flight skips its work. It then
        /// signals cancel and waits up to 500 ms for the worker to free the events and timer
        /// itself. Clearing the context and callback afterwards makes any later loop iteration send
        /// nothing.
        /// </summary>
        public void Dispose(bool disposing)
        {
            this.isDisposed = true;
            DisposableUtil.Free(ref this.timerResolutionScope, disposing);

            if (disposing)
            {
                ManualResetEvent c = this.isCancelledEvent;
                Thread t = this.timerThread;

                // The worker is told to stop only when disposing is true; freeing the handles is
                // left to the worker, which owns the waits on them.
                if (c != null && t != null)
                {
                    c.Set();
                    t.Join(500);
                }
            }

            this.timerThread = null;
            this.syncContext = null;
            this.sendOrPostCallback = null;
        }

        public bool IsDisposed => this.isDisposed;

        public int IntervalMilliseconds
        {
            get => this.intervalMs;
            set => this.intervalMs = value;
        }

        public TimeSpan CurrentTime
        {
            get
            {
                lock (TimePropertySync)
                {
                    return this.currentTime;
                }
            }
            // Each write shifts the old current time into previous, so the pair spans the last two
            // ticks. For example, ticks at 100 ms and 116 ms give PreviousTime 100 ms and
            // CurrentTime 116 ms.
            private set
            {
                lock (TimePropertySync)
                {
                    this.previousTime = this.currentTime;
                    this.currentTime = value;
                }
            }
        }

        public TimeSpan PreviousTime
        {
            get
            {
                lock (TimePropertySync)
                {
                    return this.previousTime;
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                VerifyAccess();
                return this.isEnabled;
            }

            // Enabling acquires the resolution scope if requested, sets the event the worker waits
            // on and starts the timer. Disabling frees the scope and resets the event but does not
            // stop the timer, so one more expiry can still reach SyncCallback, which ignores it
            // because isEnabled is false. Setting the value it already has does nothing.
            set
            {
                VerifyAccess();

                if (value && !this.isEnabled)
                {
                    if (this.useHighResTimerWhenEnabled)
                    {
                        this.timerResolutionScope = new TimerResolutionScope(1);
                    }

                    this.isEnabled = true;
                    this.isEnabledEvent.Set();
                    this.waitableTimer.Start();
                    OnIsEnabledChanged(value);
                }
                else if (!value && this.isEnabled)
                {
                    DisposableUtil.Free(ref this.timerResolutionScope);
                    this.isEnabled = false;
                    this.isEnabledEvent.Reset();
                    OnIsEnabledChanged(value);
                }
            }
        }

        protected virtual void OnIsEnabledChanged(bool newValue)
        {
        }

        public bool UseHighResolutionTimerWhenEnabled
        {
            get
            {
                VerifyAccess();
                return this.useHighResTimerWhenEnabled;
            }

            // While enabled, turning this on or off takes or frees the 1 ms resolution scope
            // immediately; while disabled it only records the choice for the next enable.
            set
            {
                VerifyAccess();

                if (value && !this.useHighResTimerWhenEnabled)
                {
                    if (this.isEnabled && this.timerResolutionScope == null)
                    {
                        this.timerResolutionScope = new TimerResolutionScope(1);
                    }
                }
                else if (!value && this.useHighResTimerWhenEnabled)
                {
                    DisposableUtil.Free(ref this.timerResolutionScope);
                }

                this.useHighResTimerWhenEnabled = value;
            }
        }

        /// <summary>
        /// Each cycle has two waits: first for cancellation or enablement, then for cancellation or
        /// the timer's expiry. WaitAny returns the lowest signalled index, so cancellation at index
        /// 0 takes precedence.
        /// </summary>
        private void ThreadProc(object context)
        {
            WaitHandle[] handles = new WaitHandle[2];

            while (true)
            {
                ManualResetEvent efh = this.isEnabledEvent;
                if (efh == null)
                {
                    break;
                }

                ManualResetEvent ech = this.isCancelledEvent;
                if (ech == null)
                {
                    break;
                }

                WaitableTimer wt = this.waitableTimer;
                if (wt == null)
                {
                    break;
                }

                handles[0] = ech;
                handles[1] = efh;
                int index = WaitHandle.WaitAny(handles);

                switch (index)
                {
                    // On cancel the worker disposes all three handles and clears the fields, so
                    // they are never freed while this thread might still be waiting on them.
                    case 0:
                        efh.Dispose();
                        this.isEnabledEvent = null;

                        ech.Dispose();
                        this.isCancelledEvent = null;

                        wt.Dispose();
                        this.waitableTimer = null;
                        return;

                    case 1:
                        break;

                    default:
                        throw new InternalErrorException();
                }

                handles[0] = ech;
                handles[1] = wt;
                index = WaitHandle.WaitAny(handles);

                switch (index)
                {
                    case 0:
                        efh.Dispose();
                        this.isEnabledEvent = null;

                        ech.Dispose();
                        this.isCancelledEvent = null;

                        wt.Dispose();
                        this.waitableTimer = null;
                        return;

                    case 1:
                        break;

                    default:
                        continue;
                }

                SynchronizationContext sc = this.syncContext;
                SendOrPostCallback callback = this.sendOrPostCallback;

                // Time is sampled on the worker before the send, so it marks when the timer fired,
                // not when the context ran the callback.
                TimeSpan now = this.stopwatch.Elapsed;
                CurrentTime = now;

                if (sc != null && callback != null)
                {
                    try
                    {
                        // Send runs the callback on the context's thread and returns when it
                        // finishes, so the timer is not rearmed until the tick has been handled.
                        // InvalidOperationException from Send is swallowed so the loop keeps
                        // running.
                        sc.Send(callback, null);
                    }

                    catch (InvalidOperationException)
                    {
                    }
                }

                // The interval is read again on every rearm, so a change to IntervalMilliseconds
                // applies from the next cycle. When disabled, the loop goes back to waiting on the
                // enable event.
                if (this.isEnabled)
                {
                    int newIntervalMs = this.intervalMs;
                    wt.DueTimeMs = newIntervalMs;
                    wt.PeriodMs = newIntervalMs;
                    wt.Start();
                }
            }
        }

        public event TimerThreadTickEventHandler Tick;

        /// <summary>
        /// Runs on the context's thread. A tick is dropped, not deferred, when the object is
        /// disposed, the timer is disabled, or UI input is pending. Otherwise OnTick runs before
        /// the Tick handlers, both inside the tick protected region and with the same
        /// previous/current pair.
        /// </summary>
        private void SyncCallback(object context)
        {
            ++this.count;

            if (!IsDisposed && this.isEnabled && !UIUtil.IsInputPending)
            {
                TimeSpan prev = PreviousTime;
                TimeSpan curr = CurrentTime;

                using (var region = this.tickRegion.UseEnterScope())
                {
                    OnTick(prev, curr);
                    TimerThreadTickEventHandler handler = Tick;

                    if (handler != null)
                    {
                        handler(this, new TimerThreadTickEventArgs(prev, curr));
                    }
                }
            }
        }

        protected virtual void OnTick(TimeSpan previousTime, TimeSpan currentTime)
        {
        }
    }

    /// <summary>
    /// Holds the two stopwatch readings of a tick; their difference is the time since the prior
    /// tick, for example 116 ms − 100 ms = 16 ms.
    /// </summary>
    internal struct TimerThreadTickEventArgs
    {
        private TimeSpan previousTime;
        private TimeSpan currentTime;

        public TimeSpan PreviousTime => this.previousTime;

        public TimeSpan CurrentTime => this.currentTime;

        public TimerThreadTickEventArgs(TimeSpan previousTime, TimeSpan currentTime)
        {
            this.previousTime = previousTime;
            this.currentTime = currentTime;
        }
    }
}
