/*
 * Provides one process-wide animation service that wraps a manager, a timer, a transition factory
 * and a transition library, all created from AnimationFactory. Most calls are forwarded to those
 * objects, and the timer's clock is scaled by a fixed factor. Initialize must run once before
 * Instance, Time, Status or UpdateTime are used, and a second call throws. Manager status changes
 * reach StatusChanged through a nested handler that holds the service only weakly. A separate
 * static path disposes unwanted storyboards: while the PdnSynchronizationContext is installed they
 * are queued and drained in short slices on a timer thread, and otherwise they are abandoned and
 * disposed at once.
 */
using PaintDotNet.Runtime;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Threading;

using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Animation
{
    internal sealed class AnimationService
        : RefTrackedComponent,
          IAnimationService
    {
        /// <summary>
        /// Reads under sync, so a caller racing Initialize either gets the exception or the fully
        /// constructed service, never a half-built one.
        /// </summary>
        internal static IAnimationService Instance
        {
            get
            {
                lock (sync)
                {
                    if (instance is null)
                    {
                        throw new NotInitializedException("The AnimationService hasn't been initialized");
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// timeScale multiplies every reading of the underlying timer, so with 2 a timer at 3
        /// seconds reports 6 animation seconds. The check and the construction both happen inside
        /// the lock, so concurrent callers create at most one service and any later caller gets
        /// AlreadyInitializedException.
        /// </summary>
        public static AnimationService Initialize(double timeScale = 1)
        {
            lock (sync)
            {
                if (instance is not null)
                {
                    throw new AlreadyInitializedException("Already initialized");
                }

                using (BeginEventScope eventScope = Systrace.BeginEvent("AnimationService::Initialize"))
                {
                    instance = new(timeScale);
                    return instance;
                }
            }
        }

        /// <summary>
        /// Disposes a storyboard that is no longer wanted. With the synchronization context
        /// installed, the work is deferred: the cleanup timer thread is created lazily with a 20 ms
        /// interval and is re-enabled on each enqueue. Otherwise any existing cleanup timer is
        /// freed and the storyboard is abandoned and disposed on the calling thread, with only
        /// critical exceptions allowed to escape.
        /// </summary>
        internal static void EnqueueOldStoryboardToAbandon(IAnimationStoryboard storyboard)
        {
            if (PdnSynchronizationContext.Instance is not null
                && PdnSynchronizationContext.Instance.IsInstalled)
            {
                if (cleanupTimerThread is null)
                {
                    cleanupTimerThread = TimerThread.CreateUsingWaitableTimer(
                        "AnimationServices.cleanupTimerThread",
                        20);

                    cleanupTimerThread.Tick += OnCleanupTimerThreadTick;
                }

                oldStoryboardsToAbandonQueue.Enqueue(storyboard);
                cleanupTimerThread.IsEnabled = true;
            }
            else if (PdnSynchronizationContext.Instance is null
                || !PdnSynchronizationContext.Instance.IsInstalled)
            {
                DisposableUtil.Free(ref cleanupTimerThread);

                try
                {
                    storyboard.Abandon();
                    storyboard.Dispose();
                }
                catch (Exception ex)
                {
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Drains the queue in slices of about one millisecond per tick. The loop always tries at
        /// least one dequeue and checks the stopwatch only after each item, so an item that
        /// finishes at 2 ms ends the slice and the rest wait for the next tick. Abandon and Dispose
        /// failures other than critical ones are dropped, and the loop moves on.
        /// </summary>
        private static void OnCleanupTimerThreadTick(object? sender, TimerThreadTickEventArgs e)
        {
            using (BeginEventScope eventScope = Systrace.BeginEvent("AnimationService::OnCleanupTimerThreadTick"))
            {
                cleanupTimerWatch.Restart();
                long itemsAbandoned = 0;

                do
                {
                    if (!oldStoryboardsToAbandonQueue.TryDequeue(out IAnimationStoryboard? storyboard))
                    {
                        break;
                    }

                    try
                    {
                        storyboard.Abandon();
                        storyboard.Dispose();
                        ++itemsAbandoned;
                    }
                    catch (Exception ex)
                    {
                        if (ex.IsCriticalException())
                        {
                            throw;
                        }
                    }
                }
                while (cleanupTimerWatch.ElapsedMilliseconds <= 1);

                // If items are still queued when the slice ends, or arrived during it, the timer
                // stays enabled for another pass.
                if (cleanupTimerThread is not null
                    && !oldStoryboardsToAbandonQueue.Any())
                {
                    cleanupTimerThread.IsEnabled = false;
                }

                // Once the context is gone the timer is freed; a later enqueue recreates it only
                // if the context is installed again.
                if (PdnSynchronizationContext.Instance is null
                    || !PdnSynchronizationContext.Instance.IsInstalled)
                {
                    DisposableUtil.Free(ref cleanupTimerThread);
                }
            }
        }

        /// <summary>
        /// Guards the instance field for Initialize and Instance.
        /// </summary>
        private static readonly System.Threading.Lock sync = new();
        /// <summary>
        /// Factor applied to the raw timer seconds in IAnimationTimer.Time; it is set once in the
        /// constructor.
        /// </summary>
        private readonly double timeScale;
        private IAnimationManager? manager;
        private IAnimationTimer? timer;
        private IAnimationTransitionFactory? transitionFactory;
        private IAnimationTransitionLibrary? transitionLibrary;
        /// <summary>
        /// Holds the mode last applied through TrySetAnimationMode, starting from the manager's
        /// InitialServiceMode.
        /// </summary>
        private AnimationMode serviceMode;
        /// <summary>
        /// Installed on the manager in the constructor; it reaches the service only through a weak
        /// handle.
        /// </summary>
        private AnimationManagerEventHandler? managerEventHandler;

        private static AnimationService? instance;

        /// <summary>
        /// Created lazily by EnqueueOldStoryboardToAbandon and freed whenever the synchronization
        /// context is found missing.
        /// </summary>
        private static IWaitableTimerTimerThread? cleanupTimerThread = null;
        private static readonly Stopwatch cleanupTimerWatch = new();
        /// <summary>
        /// Concurrent queue filled by EnqueueOldStoryboardToAbandon and drained by the cleanup
        /// timer's ticks.
        /// </summary>
        private static ConcurrentQueue<IAnimationStoryboard> oldStoryboardsToAbandonQueue = new();

        /// <summary>
        /// Creates all four animation objects first, because reading the initial mode and
        /// installing the event handler both need the manager.
        /// </summary>
        private AnimationService(double timeScale)
        {
            this.timeScale = timeScale;

            (manager, timer, transitionFactory, transitionLibrary) = CreateAnimationObjects();
            serviceMode = manager.InitialServiceMode;

            managerEventHandler = new(this);
            manager.SetManagerEventHandler(managerEventHandler);
        }

        /// <summary>
        /// Frees the manager before the event handler it calls into, then the timer and the
        /// transition objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref manager, disposing);
            DisposableUtil.Free(ref managerEventHandler, disposing);
            DisposableUtil.Free(ref timer, disposing);
            DisposableUtil.Free(ref transitionFactory, disposing);
            DisposableUtil.Free(ref transitionLibrary, disposing);

            base.Dispose(disposing);
        }

        private static (IAnimationManager, IAnimationTimer, IAnimationTransitionFactory, IAnimationTransitionLibrary) CreateAnimationObjects()
        {
            IAnimationFactory factory = AnimationFactory.Instance;

            var manager = factory.CreateManager();
            var timer = factory.CreateTimer();
            var transitionFactory = factory.CreateTransitionFactory();
            var transitionLibrary = factory.CreateTransitionLibrary();

            return (manager, timer, transitionFactory, transitionLibrary);
        }

        /// <summary>
        /// Advances the manager to the current scaled time. Both Instance and Time throw
        /// NotInitializedException if Initialize has not run.
        /// </summary>
        public static AnimationUpdateResult UpdateTime()
        {
            return Instance.Update(Time);
        }

        public AnimationMode ServiceMode => serviceMode;
        public event PaintDotNet.ValueChangedEventHandler<AnimationManagerStatus>? StatusChanged;

        public AnimationMode InitialServiceMode => manager!.InitialServiceMode;

        public static AnimationManagerStatus Status => Instance.Status;
        AnimationManagerStatus IAnimationManager.Status => manager!.Status;
        /// <summary>
        /// Called by the nested handler. Raise takes the previous status before the new one, the
        /// reverse of this method's parameter order.
        /// </summary>
        private void OnManagerStatusChanged(AnimationManagerStatus newStatus, AnimationManagerStatus previousStatus)
        {
            this.StatusChanged.Raise(this, previousStatus, newStatus);
        }

        /// <summary>
        /// Blocked because the constructor has already installed the service's own handler on the
        /// manager; subscribers use StatusChanged instead.
        /// </summary>
        void IAnimationManager.SetManagerEventHandler(IAnimationManagerEventHandler handler) =>
            throw new InvalidOperationException("Use the StatusChanged event");

        public Interop.InteropErrorInfo TryAbandonAllStoryboards() => manager!.TryAbandonAllStoryboards();
        public Interop.InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable? result) => manager!.TryCreateAnimationVariable(initialValue, out result);
        public Interop.InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard? result) => manager!.TryCreateStoryboard(out result);
        public Interop.InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline) => manager!.TryFinishAllStoryboards(completionDeadline);
        public Interop.InteropErrorInfo TryPause() => manager!.TryPause();
        public Interop.InteropErrorInfo TryResume() => manager!.TryResume();

        /// <summary>
        /// serviceMode changes only when the manager accepts the mode, and a manager error is
        /// returned as is. On success the result is code 1 if the mode was already the requested
        /// one and 0 if it changed; for example, setting the current mode again yields 1.
        /// </summary>
        public Interop.InteropErrorInfo TrySetAnimationMode(AnimationMode mode)
        {
            var result = manager!.TrySetAnimationMode(mode);

            if (result.IsError)
            {
                return result;
            }

            AnimationMode previousMode = this.serviceMode;
            this.serviceMode = mode;
            AnimationMode newMode = this.serviceMode;

            return (Interop.InteropErrorInfo)(previousMode == newMode ? 1 : 0);
        }

        public Interop.InteropErrorInfo TryScheduleTransition(IAnimationVariable variable, IAnimationTransition transition, AnimationSeconds timeNow) => manager!.TryScheduleTransition(variable, transition, timeNow);
        public Interop.InteropErrorInfo TryShutdown() => manager!.TryShutdown();
        public Interop.InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result) => manager!.TryUpdate(timeNow, out result);

        #region IAnimationTimer Members

        public bool IsEnabled
        {
            get => timer!.IsEnabled;
            set => timer!.IsEnabled = value;
        }

        /// <summary>
        /// Goes through Instance, so before Initialize it throws NotInitializedException, and
        /// otherwise it lands in the scaled explicit implementation below.
        /// </summary>
        public static AnimationSeconds Time => Instance.Time;
        /// <summary>
        /// Scales the raw timer seconds by timeScale, so with timeScale 0.5 a timer at 10 seconds
        /// reports 5 animation seconds.
        /// </summary>
        AnimationSeconds IAnimationTimer.Time => (AnimationSeconds)(timer!.Time.Seconds * timeScale);

        #endregion

        #region IAnimationTransitionFactory Members

        public IAnimationTransition CreateTransition(IAnimationInterpolator interpolation) => transitionFactory!.CreateTransition(interpolation);

        #endregion

        #region IAnimationTransitionLibrary Members

        public IAnimationTransition CreateInstantaneousTransition(double finalValue) => transitionLibrary!.CreateInstantaneousTransition(finalValue);
        public IAnimationTransition CreateConstantTransition(AnimationSeconds duration) => transitionLibrary!.CreateConstantTransition(duration);
        public IAnimationTransition CreateDiscreteTransition(AnimationSeconds delay, double finalValue, AnimationSeconds hold) => transitionLibrary!.CreateDiscreteTransition(delay, finalValue, hold);
        public IAnimationTransition CreateLinearTransition(AnimationSeconds duration, double finalValue) => transitionLibrary!.CreateLinearTransition(duration, finalValue);
        public IAnimationTransition CreateLinearTransitionFromSpeed(double speed, double finalValue) => transitionLibrary!.CreateLinearTransitionFromSpeed(speed, finalValue);
        public IAnimationTransition CreateSinusoidalTransitionFromVelocity(AnimationSeconds duration, AnimationSeconds period) => transitionLibrary!.CreateSinusoidalTransitionFromVelocity(duration, period);
        public IAnimationTransition CreateSinusoidalTransitionFromRange(AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope) => transitionLibrary!.CreateSinusoidalTransitionFromRange(duration, minimumValue, maximumValue, period, slope);
        public IAnimationTransition CreateAccelerateDecelerateTransition(AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio) => transitionLibrary!.CreateAccelerateDecelerateTransition(duration, finalValue, accelerationRatio, decelerationRatio);
        public IAnimationTransition CreateReversalTransition(AnimationSeconds duration) => transitionLibrary!.CreateReversalTransition(duration);
        public IAnimationTransition CreateCubicTransition(AnimationSeconds duration, double finalValue, double finalVelocity) => transitionLibrary!.CreateCubicTransition(duration, finalValue, finalVelocity);
        public IAnimationTransition CreateSmoothStopTransition(AnimationSeconds maximumDuration, double finalValue) => transitionLibrary!.CreateSmoothStopTransition(maximumDuration, finalValue);
        public IAnimationTransition CreateParabolicTransitionFromAcceleration(double finalValue, double finalVelocity, double acceleration) => transitionLibrary!.CreateParabolicTransitionFromAcceleration(finalValue, finalVelocity, acceleration);

        #endregion

        /// <summary>
        /// Receives status callbacks from the manager and passes them to the service. Because the
        /// service is held through a pooled weak GC handle, the manager's reference to this handler
        /// does not keep the service alive.
        /// </summary>
        private sealed class AnimationManagerEventHandler
            : RefTrackedObject,
              IAnimationManagerEventHandler
        {
            private GCHandleT<AnimationService> weakTarget;

            public AnimationManagerEventHandler(AnimationService target)
            {
                weakTarget = GCHandlePool.Shared.Rent(target, GCHandleType.Weak);
            }

            protected override void Dispose(bool disposing)
            {
                // Returns the weak handle rented in the constructor to the shared pool.
                GCHandlePool.Shared.Return(ref weakTarget, GCHandleType.Weak);
                base.Dispose(disposing);
            }

            public void OnManagerStatusChanged(AnimationManagerStatus newStatus, AnimationManagerStatus previousStatus)
            {
                // The notification is dropped when the service has already been collected.
                AnimationService? target = weakTarget.Target;
                if (target is not null)
                    target.OnManagerStatusChanged(newStatus, previousStatus);
            }
        }
    }
}
