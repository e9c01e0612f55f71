/*
 * Runs a dedicated highest-priority background thread that waits for a tick source and delivers
 * each tick to the thread that created the timer, through that thread's SynchronizationContext.
 * The timer thread loops: it waits for the cancel, enabled or pulse event, then waits for a tick
 * from the subclass's source. That source is a waitable timer or the Windows 11 compositor clock.
 * It then stamps the elapsed time and hands the callback to ITimerThreadOnSendTick. On the target
 * thread SyncCallback raises Tick and manages the 1 ms resolution scope. Enabling, pulsing and
 * resolution changes must happen on the creating thread. Dispose signals cancellation, and the
 * timer thread then disposes the events itself.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Collections;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using PaintDotNet.SystemLayer;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Implementation of a thread that creates a high precision, high resolution timer
    /// that sends the <see cref="ITimerThread.Tick"/> event to your thread at a regular interval.
    /// </summary>
    internal static class TimerThread
    {
        /// <summary>
        /// Creates an <see cref="ITimerThread"/> that uses <see cref="WaitableTimer"/> to implement a timer thread.
        /// </summary>
        /// <param name="name">The name to give the thread.</param>
        /// <param name="initialIntervalMs">The starting interval, in milliseseconds.</param>
        /// <param name="resolutionOption">The resolution to use.</param>
        /// <param name="onSendTick">An instance of <see cref="ITimerThreadOnSendTick"/> that is to be consulted before sending a tick event to the targetThread</param>
        public static IWaitableTimerTimerThread CreateUsingWaitableTimer(
            string name,
            int initialIntervalMs,
            TimerThreadResolutionOption resolutionOption = TimerThreadResolutionOption.HighResolutionWhenEnabled,
            ITimerThreadOnSendTick? onSendTick = null)
        {
            // Without a custom hook, ticks are delivered with a synchronous Send.
            return new WaitableTimerImpl(name, initialIntervalMs, resolutionOption, onSendTick ?? new DefaultOnSendTick());
        }

        /// <summary>
        /// Creates an <see cref="ICompositorClockTimerThread"/> that uses the <c>Win11CompositorClock</c> to implement a timer thread.
        /// </summary>
        /// <param name="name">The name to give the thread.</param>
        /// <param name="resolutionOption">The resolution to use.</param>
        /// <param name="onSendTick">An instance of <see cref="ITimerThreadOnSendTick"/> that is to be consulted before sending a tick event to the targetThread</param>
        public static ICompositorClockTimerThread CreateUsingWin11CompositorClock(
            string name,
            TimerThreadResolutionOption resolutionOption = TimerThreadResolutionOption.HighResolutionWhenEnabled,
            ITimerThreadOnSendTick? onSendTick = null)
        {
            // Rejected before any thread or event is created, so nothing needs cleanup on older
            // Windows.
            if (!OSInfo.IsWin11OrLater)
            {
                throw new PlatformNotSupportedException();
            }

            return new CompositorClockImpl(name, resolutionOption, onSendTick ?? new DefaultOnSendTick());
        }

        /// <summary>
        /// SynchronizationContext.Send is synchronous, so the timer thread blocks until the target
        /// thread has run the tick callback. The next wait begins only after that.
        /// </summary>
        private sealed class DefaultOnSendTick
            : ITimerThreadOnSendTick
        {
            public void OnSendTick(SynchronizationContext syncContext, SendOrPostCallback callback, object? context)
            {
                syncContext.Send(callback, context);
            }
        }

        /// <summary>
        /// Shared machinery for both tick sources. Subclasses supply WaitForTick and may hook
        /// enabling, pulsing, post-tick and exit points.
        /// </summary>
        private abstract class BaseImpl
            : RefTrackedObject, ITimerThread
        {
            /// <summary>
            /// The creating thread is the only thread CheckAccess accepts, and the thread that
            /// receives ticks.
            /// </summary>
            private readonly int targetThreadID;
            private Thread? timerThread;
            private readonly ProtectedRegion tickRegion = new(nameof(BaseImpl) + "::" + nameof(Tick), ProtectedRegionOptions.IfLocked);
            private SynchronizationContext? syncContext;
            private SendOrPostCallback? sendOrPostCallback;
            private readonly ITimerThreadOnSendTick onSendTick;
            /// <summary>
            /// Written on the target thread and read on the timer thread in OnTimerThreadTicked,
            /// hence volatile.
            /// </summary>
            private VolatileBoolean isEnabled;
            private TimerThreadResolutionOption resolutionOption;
            /// <summary>
            /// Non-null exactly while this instance holds a 1 ms TimerResolutionScope.
            /// </summary>
            private TimerResolutionScope? highResTimerScope;
            /// <summary>
            /// Manual reset, so it stays signaled and the loop keeps ticking for as long as the
            /// timer is enabled.
            /// </summary>
            private ManualResetEvent? enabledEvent;
            /// <summary>
            /// Set only by Dispose. It wakes the timer thread from either of its waits.
            /// </summary>
            private ManualResetEvent? canceledEvent;
            /// <summary>
            /// Auto reset, so one Pulse produces at most one tick: WaitAny consumes the signal.
            /// </summary>
            private AutoResetEvent? pulseEvent;
            private int count;

            private readonly Stopwatch stopwatch;
            private TimeSpan previousTime;
            private TimeSpan currentTime;

            protected BaseImpl(string name, TimerThreadResolutionOption resolutionOption, ITimerThreadOnSendTick onSendTick)
            {
                this.targetThreadID = Environment.CurrentManagedThreadId;

                this.Name = name;

                this.resolutionOption = resolutionOption;

                this.onSendTick = onSendTick;

                this.syncContext = SynchronizationContext.Current ?? throw new InvalidOperationException("SynchronizationContext.Current may not be null");
                this.sendOrPostCallback = new SendOrPostCallback(SyncCallback);
                this.isEnabled.Value = false;

                this.enabledEvent = new ManualResetEvent(false);
                this.canceledEvent = new ManualResetEvent(false);
                this.pulseEvent = new AutoResetEvent(false);

                // previousTime and currentTime start equal, so the first tick reports a
                // zero-length span starting at construction.
                this.stopwatch = new Stopwatch();
                this.stopwatch.Start();
                this.previousTime = this.stopwatch.Elapsed;
                this.currentTime = this.previousTime;

                // The constructor's thread becomes the target. The new thread immediately blocks
                // in WaitForEnabled because no event is set yet.
                this.timerThread = new Thread(new ParameterizedThreadStart(ThreadProc))
                {
                    IsBackground = true,
                    Priority = ThreadPriority.Highest,
                    Name = name,
                };

                this.timerThread.Start();

                // Runs with isEnabled false, so AlwaysHighResolution acquires 1 ms now and
                // HighResolutionWhenEnabled acquires nothing.
                UpdateHighResolutionTimerScope();
            }

            protected override void Dispose(bool disposing)
            {
                // Forcing NeverHighResolution means any later UpdateHighResolutionTimerScope call
                // releases the scope rather than recreating it.
                this.isEnabled.Value = false;

                this.resolutionOption = TimerThreadResolutionOption.NeverHighResolution;
                DisposableUtil.Free(ref this.highResTimerScope, disposing);

                if (disposing)
                {
                    // Cache to locals to prevent use-after-free, because these member fields can be set to null by
                    // the timer thread, even while we spin on Join().
                    ManualResetEvent? canceledEvent = this.canceledEvent;
                    Thread? timerThread = this.timerThread;

                    // This could happen if this instance has been disposed multiple times.
                    if (canceledEvent is not null && timerThread is not null)
                    {
                        // Cancel is index 0 in both waits, so the thread exits at its next wait.
                        // The join gives up after 500 ms and disposal continues regardless.
                        canceledEvent.Set();
                        timerThread.Join(500);
                    }
                }

                // Clearing the context and callback makes a loop iteration still in flight skip
                // the send.
                this.timerThread = null;
                this.syncContext = null;
                this.sendOrPostCallback = null;

                base.Dispose(disposing);
            }

            public bool CheckAccess()
            {
                return Environment.CurrentManagedThreadId == targetThreadID;
            }

            public void VerifyAccess()
            {
                if (!CheckAccess())
                {
                    throw new InvalidOperationException();
                }
            }

            public string Name { get; }

            /// <summary>
            /// Uses the callback delegate as the lock object guarding the previous and current time
            /// pair.
            /// </summary>
            private object TimePropertySync => sendOrPostCallback!;

            public TimeSpan CurrentTime
            {
                get
                {
                    lock (TimePropertySync)
                    {
                        return this.currentTime;
                    }
                }

                // Each set shifts the old current value into previous. Example: ticks at 100 ms
                // then 116 ms leave previous 100 and current 116.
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

            /// <summary>
            /// Only a real transition has any effect. Setting the same value raises no event.
            /// </summary>
            public bool IsEnabled
            {
                get
                {
                    return isEnabled.Value;
                }

                set
                {
                    VerifyNotDisposed();
                    VerifyAccess();

                    bool previousValue = IsEnabled;

                    // The flag is set before the scope update so that
                    // UpdateHighResolutionTimerScope sees the timer as enabled. That secures 1 ms
                    // resolution before the timer thread is released by enabledEvent.
                    if (value && !previousValue)
                    {
                        this.isEnabled.Value = true;
                        UpdateHighResolutionTimerScope();
                        this.enabledEvent!.Set();
                        OnIsEnabledChanged(value);
                    }
                    else if (!value && previousValue)
                    {
                        // Resetting the event stops further loop passes. A wait already in
                        // progress still completes and may deliver one more tick.
                        this.isEnabled.Value = false;
                        this.enabledEvent!.Reset();
                        UpdateHighResolutionTimerScope();
                        OnIsEnabledChanged(value);
                    }
                }
            }

            public event ValueChangedEventHandler<bool>? IsEnabledChanged;
            protected virtual void OnIsEnabledChanged(bool newValue)
            {
                // Called only on transitions, so the old value is always the negation of the new
                // one.
                IsEnabledChanged.Raise(this, !newValue, newValue);
            }

            public TimerThreadResolutionOption ResolutionOption
            {
                get
                {
                    VerifyNotDisposed();
                    VerifyAccess();
                    return this.resolutionOption;
                }

                set
                {
                    VerifyNotDisposed();
                    VerifyAccess();

                    // A changed option takes effect immediately by acquiring or releasing the
                    // scope.
                    if (value != this.resolutionOption)
                    {
                        this.resolutionOption = value;
                        UpdateHighResolutionTimerScope();
                    }
                }
            }

            /// <summary>
            /// Requests one tick even while disabled. isPulsing lets HighResolutionWhenEnabled hold
            /// 1 ms for that tick, and SyncCallback releases it afterwards if still disabled.
            /// </summary>
            public void Pulse()
            {
                VerifyNotDisposed();
                VerifyAccess();

                UpdateHighResolutionTimerScope(isPulsing: true);
                pulseEvent!.Set();

                OnPulseRequested();
            }

            protected virtual void OnPulseRequested()
            {
            }

            /// <summary>
            /// Touched only by the timer thread in WaitForEnabled, so one array is reused for every
            /// wait.
            /// </summary>
            private readonly WaitHandle[] waitForEnabledHandles = new WaitHandle[3];

            /// <summary>
            /// Creates a scope only when none is held, so each timeBeginPeriod is matched by a
            /// single timeEndPeriod from Free.
            /// </summary>
            private void UpdateHighResolutionTimerScope(bool isPulsing = false)
            {
                VerifyAccess();

                switch (resolutionOption)
                {
                    case TimerThreadResolutionOption.NeverHighResolution:
                        DisposableUtil.Free(ref highResTimerScope);
                        break;

                    case TimerThreadResolutionOption.AlwaysHighResolution:
                        if (highResTimerScope is null)
                        {
                            highResTimerScope = new TimerResolutionScope(1);
                        }

                        break;

                    case TimerThreadResolutionOption.HighResolutionWhenEnabled:
                        if (IsEnabled || isPulsing)
                        {
                            if (highResTimerScope is null)
                            {
                                highResTimerScope = new TimerResolutionScope(1);
                            }
                        }
                        else
                        {
                            DisposableUtil.Free(ref highResTimerScope);
                        }

                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(this.ResolutionOption, "this.ResolutionOption");
                }
            }

            private void ThreadProc(object? context)
            {
                while (true)
                {
                    // Fields are copied to locals because the exit path nulls them. A null here
                    // means cleanup already ran, so the thread stops.
                    ManualResetEvent? canceledEvent = this.canceledEvent;
                    ManualResetEvent? enabledEvent = this.enabledEvent;

                    AutoResetEvent? pulseEvent = this.pulseEvent;

                    if (canceledEvent is null || enabledEvent is null || pulseEvent is null)
                    {
                        return;
                    }

                    TimerThreadWaitForEnabledResult waitForEnabledResult;

                    using (var trace = Systrace.BeginEvent("WaitForEnabled"))
                    {
                        waitForEnabledResult = WaitForEnabled(canceledEvent, enabledEvent, pulseEvent);
                    }

                    bool tickBecauseIsEnabled = false;

                    switch (waitForEnabledResult)
                    {
                        // Cancellation is handled by the timer thread itself: it disposes and
                        // nulls the events it waits on, then lets the subclass release its tick
                        // source.
                        case TimerThreadWaitForEnabledResult.CanceledEvent:
                            // Done? Time to bail
                            enabledEvent.Dispose();
                            this.enabledEvent = null;
                            canceledEvent.Dispose();
                            this.canceledEvent = null;
                            pulseEvent.Dispose();
                            this.pulseEvent = null;
                            OnTimerThreadExiting();
                            return;

                        // Enabled covers any pending pulse, so the pulse signal is cleared to
                        // avoid an extra tick after a later disable.
                        case TimerThreadWaitForEnabledResult.EnabledEvent:
                            // Not done? We're enabled! Let's get the timer going
                            tickBecauseIsEnabled = true;
                            pulseEvent.Reset();
                            break;

                        case TimerThreadWaitForEnabledResult.PulsedEvent:
                            tickBecauseIsEnabled = false;
                            break;

                        // WaitForEnabled reports Error only for an unexpected WaitAny result.
                        default:
                            throw new InternalErrorException();
                    }

                    TimerThreadWaitForTickResult waitForTickResult;
                    using (var trace = Systrace.BeginEvent("WaitForTick"))
                    {
                        waitForTickResult = WaitForTick(canceledEvent);
                    }

                    switch (waitForTickResult)
                    {
                        case TimerThreadWaitForTickResult.CanceledEvent:
                            enabledEvent.Dispose();
                            this.enabledEvent = null;
                            canceledEvent.Dispose();
                            this.canceledEvent = null;
                            pulseEvent.Dispose();
                            this.pulseEvent = null;
                            OnTimerThreadExiting();
                            return;

                        case TimerThreadWaitForTickResult.Tick:
                            break;

                        // Any other result goes back to waiting for enabled or pulse without
                        // sending a tick.
                        default:
                            continue;
                    }

                    // Send Tick event to target thread
                    SynchronizationContext? syncContext = this.syncContext;
                    SendOrPostCallback? callback = this.sendOrPostCallback;
                    // The time is sampled on the timer thread as it wakes, not when the target
                    // thread runs the callback.
                    TimeSpan currentTime = this.stopwatch.Elapsed;
                    CurrentTime = currentTime;

                    // Both values are null after Dispose, which turns a late tick into a no-op.
                    if (syncContext is not null && callback is not null)
                    {
                        this.TickBecauseIsEnabled = tickBecauseIsEnabled;
                        SendTick(syncContext, callback, null);
                        // With the default hook this runs after the target thread has finished
                        // handling the tick.
                        OnTimerThreadTicked();
                    }
                } // while (true)
            }

            /// <summary>
            /// WaitAny reports the lowest signaled index, so cancel wins over enabled and enabled
            /// over pulse. The finally block clears the array so it holds no handles between waits.
            /// </summary>
            protected virtual TimerThreadWaitForEnabledResult WaitForEnabled(WaitHandle canceledEvent, WaitHandle enabledEvent, WaitHandle pulsedEvent)
            {
                waitForEnabledHandles[0] = canceledEvent;
                waitForEnabledHandles[1] = enabledEvent;
                waitForEnabledHandles[2] = pulsedEvent;

                try
                {
                    int waitResult = WaitHandle.WaitAny(waitForEnabledHandles);

                    TimerThreadWaitForEnabledResult result = waitResult switch
                    {
                        0 => TimerThreadWaitForEnabledResult.CanceledEvent,
                        1 => TimerThreadWaitForEnabledResult.EnabledEvent,
                        2 => TimerThreadWaitForEnabledResult.PulsedEvent,
                        _ => TimerThreadWaitForEnabledResult.Error,
                    };

                    return result;
                }
                finally
                {
                    waitForEnabledHandles[0] = null!;
                    waitForEnabledHandles[1] = null!;
                    waitForEnabledHandles[2] = null!;
                }
            }

            /// <summary>
            /// Implementations must return CanceledEvent when canceledEvent is signaled, Tick when
            /// their source fires, or Other to skip this iteration.
            /// </summary>
            protected abstract TimerThreadWaitForTickResult WaitForTick(WaitHandle canceledEvent);

            private bool TickBecauseIsEnabled { get; set; }

            /// <summary>
            /// Only InvalidOperationException is swallowed. Other exceptions propagate out of
            /// ThreadProc.
            /// </summary>
            private void SendTick(SynchronizationContext syncContext, SendOrPostCallback callback, object? context)
            {
                using var trace = Systrace.BeginEvent();

                // Some bad code causes a thread to be forcibly terminated before it completed a Send() (e.g. PickColorDropper.SampleColor())
                // This causes InvalidOperationException, which we just have eat. There's nothing better we can do (I think).
                try
                {
                    onSendTick.OnSendTick(syncContext, callback, context);
                }
                catch (InvalidOperationException)
                {
                }
            }

            /// <summary>
            /// Runs on the target thread inside Send. After Dispose it only bumps the counter and
            /// skips the Tick handlers.
            /// </summary>
            private void SyncCallback(object? context)
            {
                this.count++;

                if (!IsDisposed)
                {
                    TimeSpan previousTime = this.PreviousTime;
                    TimeSpan currentTime = this.CurrentTime;

                    using (this.tickRegion.UseEnterScope())
                    {
                        OnTargetThreadTick(previousTime, currentTime);

                        // A tick produced by a pulse while disabled ends here, so the 1 ms scope
                        // taken by Pulse is released.
                        if (!this.IsEnabled)
                        {
                            UpdateHighResolutionTimerScope();
                        }
                    }
                }
            }

            public event TimerThreadTickEventHandler? Tick;
            /// <summary>
            /// The delegate is copied to a local so that an unsubscription in between cannot cause
            /// a null invocation.
            /// </summary>
            protected virtual void OnTargetThreadTick(TimeSpan previousTime, TimeSpan currentTime)
            {
                TimerThreadTickEventHandler? eh = Tick;

                if (eh is not null)
                {
                    eh(this, new TimerThreadTickEventArgs(previousTime, currentTime));
                }
            }

            protected virtual void OnTimerThreadTicked()
            {
            }

            protected virtual void OnTimerThreadExiting()
            {
            }
        } // class BaseImpl

        /// <summary>
        /// Tick source is a WaitableTimer armed with the interval as both due time and period.
        /// </summary>
        private sealed class WaitableTimerImpl
           : BaseImpl, IWaitableTimerTimerThread
        {
            private WaitableTimer? waitableTimer;
            private int intervalMs;

            private readonly WaitHandle[] waitForTickHandles = new WaitHandle[2];

            public WaitableTimerImpl(string name, int initialIntervalMs, TimerThreadResolutionOption resolutionOption, ITimerThreadOnSendTick onSendTick)
                : base(name, resolutionOption, onSendTick)
            {
                this.intervalMs = initialIntervalMs;
                this.waitableTimer = new WaitableTimer(true);
                this.waitableTimer.DueTimeMs = initialIntervalMs;
                this.waitableTimer.PeriodMs = initialIntervalMs;
            }

            /// <summary>
            /// Runs on the timer thread after cancellation, the only thread that waits on the
            /// timer.
            /// </summary>
            protected override void OnTimerThreadExiting()
            {
                DisposableUtil.Free(ref waitableTimer);
            }

            /// <summary>
            /// The setter only stores the value. The timer picks it up at the next re-arm in
            /// OnTimerThreadTicked, so a change from 16 to 33 takes effect after the next tick.
            /// </summary>
            public int IntervalMilliseconds
            {
                get
                {
                    return intervalMs;
                }

                set
                {
                    intervalMs = value;
                }
            }

            protected override void OnIsEnabledChanged(bool newValue)
            {
                // The timer starts before IsEnabledChanged is raised, so the first tick follows
                // one interval after enabling.
                if (newValue)
                {
                    waitableTimer!.Start();
                }

                base.OnIsEnabledChanged(newValue);
            }

            protected override void OnPulseRequested()
            {
                // While enabled the timer is already running. Otherwise it is started so the wait
                // after a pulse can complete.
                if (!IsEnabled)
                {
                    waitableTimer!.Start();
                }
            }

            /// <summary>
            /// The cancel handle is index 0 so it wins when both are signaled.
            /// </summary>
            protected override TimerThreadWaitForTickResult WaitForTick(WaitHandle canceledEvent)
            {
                waitForTickHandles[0] = canceledEvent;
                waitForTickHandles[1] = this.waitableTimer.NotNull();

                try
                {
                    int waitResult = WaitHandle.WaitAny(waitForTickHandles);

                    TimerThreadWaitForTickResult result = waitResult switch
                    {
                        0 => TimerThreadWaitForTickResult.CanceledEvent,
                        1 => TimerThreadWaitForTickResult.Tick,
                        _ => TimerThreadWaitForTickResult.Other,
                    };

                    return result;
                }
                finally
                {
                    waitForTickHandles[0] = null!;
                    waitForTickHandles[1] = null!;
                }
            }

            public void SendTick(SynchronizationContext syncContext, SendOrPostCallback callback, object? context)
            {
                syncContext.Send(callback, context);
            }

            /// <summary>
            /// While enabled, the timer is re-armed after every tick with the current interval, so
            /// interval changes take effect here.
            /// </summary>
            protected override void OnTimerThreadTicked()
            {
                if (IsEnabled)
                {
                    int intervalMs = this.intervalMs;
                    WaitableTimer? waitableTimer = this.waitableTimer;

                    if (waitableTimer is not null)
                    {
                        waitableTimer.DueTimeMs = intervalMs;
                        waitableTimer.PeriodMs = intervalMs;
                        waitableTimer.Start();
                    }
                }
            }
        } // class WaitableTimerImpl

        /// <summary>
        /// Tick source is the Windows 11 compositor clock. There is no interval: ticks follow the
        /// compositor's frame pacing.
        /// </summary>
        private sealed class CompositorClockImpl
            : BaseImpl, ICompositorClockTimerThread
        {
            public CompositorClockImpl(string name, TimerThreadResolutionOption resolutionOption, ITimerThreadOnSendTick onSendTick)
                : base(name, resolutionOption, onSendTick)
            {
            }

            protected override TimerThreadWaitForTickResult WaitForTick(WaitHandle canceledEvent)
            {
                int waitResult;

                using (var trace = Systrace.BeginEvent("CompositorClock::WaitForCompositorClock"))
                {
                    // The cancel handle is passed as a one-element span with a timeout of -1.
                    // Result 0 maps to cancellation, 1 to a clock tick, and anything else to
                    // Other.
                    waitResult = Composition.CompositorClock.WaitForCompositorClock(MemoryMarshal.CreateReadOnlySpan(ref canceledEvent, 1), -1);
                }

                {
                    TimerThreadWaitForTickResult result = waitResult switch
                    {
                        0 => TimerThreadWaitForTickResult.CanceledEvent,
                        1 => TimerThreadWaitForTickResult.Tick,
                        _ => TimerThreadWaitForTickResult.Other,
                    };

                    return result;
                }
            }
        } // CompositorClockImpl
    } // class TimerThread
} // namespace
