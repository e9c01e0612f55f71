/*
 * Batches layout work per thread: presentation sources and UI elements are queued for measuring or
 * arranging, and a timer later drains the queues through UpdateLayout. UpdateLayout alternates
 * measure passes with arrange passes, cutting an arrange pass short whenever measures appear,
 * until both queues are empty, then notifies the presentation sources of arranged elements. The
 * timer runs at the source's refresh rate while layout is invalid and turns itself off after a few
 * idle ticks. Queues, timer, countdown and region are all thread-local.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Threading;
using PaintDotNet.Rendering;
using WinFormsPoint = System.Drawing.Point;
using WinFormsSize = System.Drawing.Size;
using WinFormsRectangle = System.Drawing.Rectangle;

namespace PaintDotNet.UI
{
    internal static class LayoutManager
    {
        /// <summary>
        /// With the countdown at 4, four idle ticks decrement it to 0 and the fifth idle tick
        /// disables the timer.
        /// </summary>
        private const int updateLayoutCountdownMax = 4;
        private const int defaultUpdateLayoutFps = 60;

        /// <summary>
        /// floor(1000 / 60) = 16, the timer's initial interval before EnsureUpdateLayoutQueued sets
        /// one from a refresh rate.
        /// </summary>
        private static readonly int defaultUpdateLayoutHz = (int)Math.Floor(1000.0 / defaultUpdateLayoutFps);

        private static readonly Func<DequeSet<DependencyObject>> measureQueueValueFactory = delegate ()
        {
            return new DequeSet<DependencyObject>();
        };

        /// <summary>
        /// Per-thread queue: elements queued on one thread are measured only by UpdateLayout
        /// running on that thread.
        /// </summary>
        private static readonly ThreadLocal<DequeSet<DependencyObject>> measureQueue = new ThreadLocal<DequeSet<DependencyObject>>(measureQueueValueFactory);

        private static readonly Func<DequeSet<DependencyObject>> arrangeQueueValueFactory = delegate ()
        {
            return new DequeSet<DependencyObject>();
        };

        private static readonly ThreadLocal<DequeSet<DependencyObject>> arrangeQueue = new ThreadLocal<DequeSet<DependencyObject>>(arrangeQueueValueFactory);

        private static readonly Func<DequeSet<PresentationSource>> postLayoutNotifyQueueValueFactory = delegate ()
        {
            return new DequeSet<PresentationSource>();
        };

        /// <summary>
        /// Filled with the presentation source of each arranged element and drained after the
        /// layout loop; IsLayoutValid does not look at it.
        /// </summary>
        private static readonly ThreadLocal<DequeSet<PresentationSource>> postLayoutNotifyQueue = new ThreadLocal<DequeSet<PresentationSource>>(postLayoutNotifyQueueValueFactory);

        private static readonly ThreadLocal<int> updateLayoutCountdown = new ThreadLocal<int>(
            delegate ()
            {
                return updateLayoutCountdownMax;
            });

        private static readonly ThreadLocal<IWaitableTimerTimerThread> updateLayoutTimerThread = new ThreadLocal<IWaitableTimerTimerThread>(
            delegate ()
            {
                // Created on a thread's first access; the Tick handler reads thread-local state,
                // so it sees this thread's queues only when raised on this thread.
                IWaitableTimerTimerThread tt = TimerThread.CreateUsingWaitableTimer("LayoutManager.TimerThread", defaultUpdateLayoutHz);
                tt.Tick += OnUpdateLayoutTimerThreadTick;
                return tt;
            });

        private static void OnUpdateLayoutTimerThreadTick(object? sender, TimerThreadTickEventArgs e)
        {
            // A tick during a running UpdateLayout on this thread is ignored rather than
            // re-entering it.
            if (IsUpdatingLayout)
            {
                return;
            }

            if (IsLayoutValid)
            {
                int countdown = updateLayoutCountdown.Value;

                if (countdown == 0)
                {
                    updateLayoutTimerThread.Value.IsEnabled = false;
                }
                else
                {
                    --updateLayoutCountdown.Value;
                }
            }
            else
            {
                // Invalid layout restarts the idle countdown before the update runs.
                updateLayoutCountdown.Value = updateLayoutCountdownMax;
                UpdateLayout();
            }
        }

        private static readonly ThreadLocal<ProtectedRegion> updateLayoutRegion = new ThreadLocal<ProtectedRegion>(() => new ProtectedRegion("LayoutManager::UpdateLayout", ProtectedRegionOptions.Default));

        public static void EnqueueMeasure(PresentationSource presentationSource)
        {
            Validate.IsNotNull(presentationSource, nameof(presentationSource));

            measureQueue.Value.Enqueue(presentationSource, QueueSide.Take);
            EnsureUpdateLayoutQueued(presentationSource);
        }

        public static void EnqueueMeasure(UIElement element)
        {
            Validate.IsNotNull(element, nameof(element));

            // Elements not attached to a presentation source are dropped: nothing is queued and no
            // timer starts.
            var presentationSource = PresentationSource.FromVisual(element);
            if (presentationSource != null)
            {
                measureQueue.Value.Enqueue(element, QueueSide.Add);
                EnsureUpdateLayoutQueued(presentationSource);
            }
        }

        public static void EnqueueArrange(PresentationSource presentationSource)
        {
            Validate.IsNotNull(presentationSource, nameof(presentationSource));

            arrangeQueue.Value.Enqueue(presentationSource, QueueSide.Take);
            EnsureUpdateLayoutQueued(presentationSource);
        }

        public static void EnqueueArrange(UIElement element)
        {
            Validate.IsNotNull(element, nameof(element));

            var presentationSource = PresentationSource.FromVisual(element);
            if (presentationSource != null)
            {
                if (element.IsMeasureValid)
                {
                    arrangeQueue.Value.Enqueue(element, QueueSide.Add);
                }
                else
                {
                    // If this element was never measured, it'll get the extra arrange
                    // enqueue after it has been measured. If the measure is invalid,
                    // it'll get it as part of its measure callback.
                    EnqueueMeasure(element);
                }

                EnsureUpdateLayoutQueued(presentationSource);
            }
        }

        private static void EnsureUpdateLayoutQueued(PresentationSource presentationSource)
        {
            // IsLayoutValid is false inside UpdateLayout, so work queued during a pass can also
            // start the timer.
            if (!IsLayoutValid)
            {
                var tt = updateLayoutTimerThread.Value;

                if (!tt.IsEnabled)
                {
                    // The rate is read only when the timer is off; a running timer keeps its
                    // interval.
                    presentationSource.CoerceValue(PresentationSource.RefreshRateProperty);
                    // Clamp it to reasonable range of refresh rates
                    double clampedRefreshHz = Math.Clamp(presentationSource.RefreshRate, 20.0, 1000.0);
                    // 144 Hz gives floor(6.94) = 6 ms, 60 Hz gives 16 ms, 10 Hz is raised to 20 Hz
                    // and gives 50 ms.
                    int intervalMs = (int)Math.Floor(1000.0 / clampedRefreshHz);

                    tt.IntervalMilliseconds = intervalMs;
                    tt.IsEnabled = true;
                }
            }
        }

        public static bool IsUpdatingLayout => updateLayoutRegion.Value.IsThreadEntered;

        /// <summary>
        /// Gets a value that indicates whether the layout is updated.
        /// </summary>
        public static bool IsLayoutValid
        {
            get
            {
                if (updateLayoutRegion.Value.IsThreadEntered)
                {
                    return false;
                }

                if (measureQueue.Value.Any())
                {
                    return false;
                }

                if (arrangeQueue.Value.Any())
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Processes all queued measures and arranges until layout is updated.
        /// </summary>
        public static void UpdateLayout()
        {
            // The early return below still leaves the region through the using scope, and also
            // skips notifications and the recursive check.
            using (var enterScope = updateLayoutRegion.Value.UseEnterScope())
            {
                var mq = measureQueue.Value;
                var aq = arrangeQueue.Value;

                if (!mq.Any() && !aq.Any())
                {
                    return;
                }

                // Each round measures everything queued, then arranges until the arrange queue is
                // empty or measures are pending again, in which case another round runs.
                do
                {
                    UpdateMeasure(mq);
                    if (UpdateArrange(mq, aq))
                    {
                        break;
                    }

                    // UpdateArrange returns false only with measures pending, so an empty measure
                    // queue here means the loop could not progress.
                    if (!mq.Any())
                    {
                        // DBG: Sanity check (? should this be an Assert of some kind?)
                        ExceptionUtil.ThrowInternalErrorException();
                    }
                }
                while (true);
            }

            // Now we can send notifications about layout updates
            var notifyQueue = postLayoutNotifyQueue.Value;

            // Runs after the region is left, so a handler that queues layout work finds the layout
            // invalid.
            while (notifyQueue.Any())
            {
                var ps = notifyQueue.Dequeue();
                ps.NotifyLayoutUpdated();
            }

            // If the notifications caused more layout invalidation, then call UpdateLayout() again
            if (!IsLayoutValid)
            {
                // Each round of notifications that invalidates layout adds one level of recursion.
                UpdateLayout();
            }
        }

        private static void UpdateMeasure(DequeSet<DependencyObject> measureQueue)
        {
            while (measureQueue.Any())
            {
                var dob = measureQueue.Dequeue();

                // Only PresentationSource and UIElement are expected, the only types the public
                // enqueue methods add; anything else throws.
                if (dob is PresentationSource ps)
                {
                    ps.Measure();
                }
                else if (dob is UIElement element)
                {
                    // Queued before measuring: EnqueueArrange adds an arrange only if the
                    // element's measure is already valid, and otherwise puts the element back on
                    // the measure queue.
                    EnqueueArrange(element);

                    if (element.HasEverBeenMeasured)
                    {
                        element.CallMeasureCore();
                    }
                    else
                    {
                        // A first measure gets an unbounded available size.
                        element.Measure(SizeDouble.PositiveInfinity);
                    }
                }
                else
                {
                    // DBG: Sanity check (? should this be an Assert of some kind?)
                    ExceptionUtil.ThrowInternalErrorException();
                }
            }
        }

        private static bool UpdateArrange(DequeSet<DependencyObject> measureQueue, DequeSet<DependencyObject> arrangeQueue)
        {
            while (arrangeQueue.Any())
            {
                // Checked before each dequeue because arranging an element with an invalid measure
                // queues a measure, and the pass then yields to UpdateLayout.
                if (measureQueue.Any())
                {
                    // OPT: Trying to leave some measures undone to avoid measuring a child X, then arranging X, then measuring X AGAIN ...
                    return false;
                }

                var dob = arrangeQueue.Dequeue();

                if (dob is PresentationSource ps)
                {
                    ps.Arrange();
                }
                else if (dob is UIElement element)
                {
                    if (!element.IsMeasureValid)
                    {
                        EnqueueMeasure(element);
                    }
                    else
                    {
                        var dummyOffset = element.VisualOffset;
                        var elementSize = element.DesiredSize;
                        // Arranged in place: offset (10, 20) with desired size 100×30 gives a
                        // 100×30 rectangle at (10, 20).
                        var dummyRect = new RectDouble((Point2Double)dummyOffset, elementSize);

                        element.Arrange(dummyRect);

                        var presentationSource = PresentationSource.FromVisual(element);

                        if (presentationSource != null)
                        {
                            postLayoutNotifyQueue.Value.Enqueue(presentationSource);
                        }
                    }
                }
                else
                {
                    // DBG: Sanity check (? should this be an Assert of some kind?)
                    ExceptionUtil.ThrowInternalErrorException();
                }
            }

            // True only when the arrange queue drained with no measures pending, which ends
            // UpdateLayout's loop.
            return true;
        }
    }
}
