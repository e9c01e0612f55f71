/*
 * Builds a timer thread that drives the AnimationService: each tick reads the service's scaled
 * time, updates the manager to it and then raises this object's own Tick. The wrapper holds a
 * reference to the service and owns a precise waitable timer thread, and both are released on
 * dispose. Its enabled state, interval and resolution pass straight through to that timer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;

using System;
using System.Threading;

namespace PaintDotNet.Animation
{
    internal static class AnimationTimerThread
    {
        /// <summary>
        /// Uses AnimationService.Instance, so Initialize must have run first or this throws.
        /// </summary>
        public static IAnimationTimerThread Create(string name, int initialIntervalMs)
        {
            Impl impl = new(name, initialIntervalMs, AnimationService.Instance);
            return impl;
        }

        private sealed class Impl
            : RefTrackedObject,
              IAnimationTimerThread,
              ITimerThreadOnSendTick
        {
            public Impl(string name, int initialIntervalMs, IAnimationService animationService)
            {
                this.animationService = animationService.CreateRef();
                this.timerThread = TimerThread.CreateUsingWaitableTimer(name, initialIntervalMs, TimerThreadResolutionOption.Precise);

                this.timerThread.IsEnabledChanged += OnTimerThreadIsEnabledChanged;
                this.timerThread.Tick += OnTimerThreadTick;
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.animationService, disposing);
                DisposableUtil.Free(ref this.timerThread, disposing);
                base.Dispose(disposing);
            }

            public bool IsEnabled
            {
                get
                {
                    return this.timerThread.IsEnabled;
                }

                set
                {
                    this.timerThread.IsEnabled = value;
                }
            }

            public int IntervalMilliseconds
            {
                get
                {
                    return this.timerThread.IntervalMilliseconds;
                }

                set
                {
                    this.timerThread.IntervalMilliseconds = value;
                }
            }

            public TimerThreadResolutionOption ResolutionOption
            {
                get
                {
                    return this.timerThread.ResolutionOption;
                }

                set
                {
                    this.timerThread.ResolutionOption = value;
                }
            }

            /// <summary>
            /// Resets the enabled time and the frame count each time the timer turns on.
            /// </summary>
            private void OnTimerThreadIsEnabledChanged(object? sender, ValueChangedEventArgs<bool> e)
            {
                if (e.NewValue)
                {
                    this.enabledTime = DateTime.Now;
                    this.enabledTicks = 0;
                }
                else
                {
                    _ = DateTime.Now;
                }
            }

            /// <summary>
            /// Delivers ticks with a blocking Send rather than Post, so the timer thread waits
            /// until the tick handler has finished on the target context.
            /// </summary>
            void ITimerThreadOnSendTick.OnSendTick(SynchronizationContext syncContext, SendOrPostCallback callback, object? context)
            {
                syncContext.Send(callback, context);
            }

            public event TimerThreadTickEventHandler? Tick;
            /// <summary>
            /// The service is updated before subscribers are notified, so Tick handlers see values
            /// for the current time. A time earlier than the last update is ignored and Tick still
            /// fires. Only updates that report FrameOccurred add to enabledTicks.
            /// </summary>
            private void OnTimerThreadTick(object? sender, TimerThreadTickEventArgs e)
            {
                try
                {
                    AnimationSeconds currentTime = this.animationService.Time;
                    if (this.animationService.Update(currentTime) == AnimationUpdateResult.FrameOccurred)
                    {
                        ++this.enabledTicks;
                    }
                }
                catch (AnimationTimeBeforeLastUpdateException)
                {
                }

                Tick?.Invoke(this, e);
            }

            private IWaitableTimerTimerThread timerThread;
            private IAnimationService animationService;
            private DateTime enabledTime;
            private long enabledTicks;
        }
    }
}
