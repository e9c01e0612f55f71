using PaintDotNet.ComponentModel;
using PaintDotNet.Concurrency;
using PaintDotNet.Functional;
using PaintDotNet.Threading;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace PaintDotNet.Animation
{
    /// <summary>
    /// The raw (double) value behind every animated value, and its change notifications. Typed
    /// views derive from <see cref="AnimatedValue{T}"/>.
    /// </summary>
    /// <remarks>
    /// An animation runs on the animation service (the Windows animation manager): each one gets an
    /// animation variable that starts at the current value and a storyboard that the caller fills
    /// and that is scheduled at once. While it plays, a timer on the value's thread (through its
    /// dispatcher) updates the manager about sixty times a second and moves the value to the
    /// variable's, with <see cref="AnimatedValueChangedReason.Animation"/> as the reason, until the
    /// storyboard is done or the animation is stopped.
    /// </remarks>
    [DebuggerDisplay("{GetDebuggerDisplayName(),nq}")]
    internal abstract class AnimatedValue
        : RefTrackedObject,
          IAnimatedValue
    {
        /// <summary>
        /// Which change of the animation variable behind the value is reported as a change of the
        /// value: each new value, each new integer value (for values seen as integers), or none.
        /// </summary>
        internal enum VariableChangedEvent
        {
            None,
            Value,
            IntegerValue,

            /// <summary>Older name of <see cref="Value"/>.</summary>
            AnimationAndBaseValueChanged = Value
        }

        private readonly VariableChangedEvent variableChangedEvent;
        private readonly IDispatcher dispatcher;
        private double rawValue;
        private double rawPreviousValue;
        private object? tag;
        private string? name;
        private IAnimationVariable? animationVariable;
        private IAnimationStoryboard? animationStoryboard;
        private double? animationRawFinalValue;
        private Timer? tickTimer;
        private int isTickPending;

        /// <summary>
        /// The period of the animation ticks, about one frame of a 60 Hz display.
        /// </summary>
        private const int TickMilliseconds = 16;

        internal AnimatedValue(VariableChangedEvent variableChangedEvent, double initialRawValue, object? tag)
        {
            this.variableChangedEvent = variableChangedEvent;
            this.dispatcher = new CurrentThreadDispatcher();
            this.rawValue = initialRawValue;
            this.rawPreviousValue = initialRawValue;
            this.tag = tag;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopAnimation();
                this.RawValueChanged = null;
                this.PropertyChanged = null;
                this.dispatcher.Dispose();
            }

            base.Dispose(disposing);
        }

        public IDispatcher Dispatcher => this.dispatcher;

        public string? Name
        {
            get => this.name;
            set => this.name = value;
        }

        public object? Tag
        {
            get => this.tag;
            set => this.tag = value;
        }

        public bool IsAnimating => this.animationStoryboard is not null;

        public double RawValue
        {
            get => this.rawValue;

            set
            {
                StopAnimation();
                SetRawValue(value, AnimatedValueChangedReason.ValueSet);
            }
        }

        /// <summary>
        /// Where the running animation ends (the final value it was given, else its variable's), or
        /// the value itself when none runs.
        /// </summary>
        public double RawFinalValue => this.animationStoryboard is null
            ? this.rawValue
            : this.animationRawFinalValue ?? this.animationVariable!.FinalValue;

        public double RawPreviousValue => this.rawPreviousValue;

        public event EventHandler<AnimatedValueChangedEventArgs<double>>? RawValueChanged;

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            this.PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Called when the animation variable behind the value is made, before the value uses it,
        /// so derived classes can set it up (bounds, rounding).
        /// </summary>
        protected virtual void OnAnimationVariableCreated(IAnimationVariable animationVariable)
        {
        }

        /// <summary>
        /// Raised for each change of the raw value, equal or not; derived classes filter their own
        /// notifications.
        /// </summary>
        protected virtual void OnRawValueChanged(double oldRawValue, double newRawValue, AnimatedValueChangedReason reason)
        {
            if (!this.IsDisposed)
            {
                RaisePropertyChanged(rawValuePropertyChangedEventArgs);

                if (!this.IsDisposed)
                {
                    this.RawValueChanged.RaisePooled(this, oldRawValue, newRawValue, reason);
                }
            }
        }

        private void SetRawValue(double newRawValue, AnimatedValueChangedReason reason)
        {
            double oldRawValue = this.rawValue;
            if (oldRawValue.Equals(newRawValue))
            {
                return;
            }

            this.rawPreviousValue = oldRawValue;
            this.rawValue = newRawValue;
            OnRawValueChanged(oldRawValue, newRawValue, reason);
        }

        /// <summary>
        /// Starts an animation from the current value: <paramref name="storyboardInitAsync"/> adds
        /// the transitions of a new variable (at the current value) to a new storyboard, which is
        /// then scheduled. <paramref name="rawFinalValue"/>, when given, is where it ends. Without
        /// a storyboard to fill, the value goes to <paramref name="rawFinalValue"/> at once.
        /// </summary>
        public void AnimateRawValue(Action<IAnimationStoryboard, IAnimationVariable>? storyboardInitAsync, double? rawFinalValue = null)
        {
            VerifyNotDisposed();
            StopAnimation();

            if (storyboardInitAsync is null)
            {
                if (rawFinalValue is double finalValue)
                {
                    SetRawValue(finalValue, AnimatedValueChangedReason.Animation);
                }

                return;
            }

            IAnimationService service = GetAnimationService();
            IAnimationVariable variable = service.CreateAnimationVariable(this.rawValue);
            IAnimationStoryboard? storyboard = null;
            try
            {
                OnAnimationVariableCreated(variable);
                storyboard = service.CreateStoryboard();
                storyboardInitAsync(storyboard, variable);
                storyboard.TrySchedule(service.Time, out _).ThrowIfError();
            }
            catch
            {
                storyboard?.Dispose();
                variable.Dispose();
                throw;
            }

            this.animationVariable = variable;
            this.animationStoryboard = storyboard;
            this.animationRawFinalValue = rawFinalValue;
            this.tickTimer = new Timer(OnTickTimer, null, TickMilliseconds, TickMilliseconds);
        }

        /// <summary>
        /// Animates the raw value to <paramref name="rawFinalValue"/> over
        /// <paramref name="duration"/>: speeding up all the way (Accelerate), speeding up then
        /// slowing down (Smooth), or slowing to a stop (SmoothStop).
        /// </summary>
        public void AnimateRawValueTo(double rawFinalValue, AnimationSeconds duration, AnimationTransitionType transitionType = AnimationTransitionType.SmoothStop)
        {
            AnimateRawValue(
                (storyboard, variable) =>
                {
                    IAnimationService service = GetAnimationService();
                    using IAnimationTransition transition = transitionType switch
                    {
                        AnimationTransitionType.Accelerate => service.CreateAccelerateDecelerateTransition(duration, rawFinalValue, 1.0, 0.0),
                        AnimationTransitionType.Smooth => service.CreateAccelerateDecelerateTransition(duration, rawFinalValue, 0.5, 0.5),
                        AnimationTransitionType.SmoothStop => service.CreateSmoothStopTransition(duration, rawFinalValue),
                        _ => throw new InvalidEnumArgumentException(nameof(transitionType), (int)transitionType, typeof(AnimationTransitionType))
                    };

                    storyboard.AddTransition(variable, transition);
                },
                rawFinalValue);
        }

        /// <summary>
        /// Stops the running animation where it is: its storyboard is abandoned and the value keeps
        /// what it last took.
        /// </summary>
        public void StopAnimation()
        {
            IAnimationStoryboard? storyboard = this.animationStoryboard;
            if (storyboard is null)
            {
                return;
            }

            EndAnimation();
            AnimationService.EnqueueOldStoryboardToAbandon(storyboard);
        }

        private void EndAnimation()
        {
            DisposableUtil.Free(ref this.tickTimer);
            DisposableUtil.Free(ref this.animationVariable);
            this.animationStoryboard = null;
            this.animationRawFinalValue = null;
        }

        /// <summary>
        /// The animation service of the process, made on first use.
        /// </summary>
        private static IAnimationService GetAnimationService()
        {
            try
            {
                return AnimationService.Instance;
            }
            catch (NotInitializedException)
            {
                try
                {
                    return AnimationService.Initialize();
                }
                catch (AlreadyInitializedException)
                {
                    return AnimationService.Instance;
                }
            }
        }

        /// <summary>
        /// Runs on the timer's thread: the tick itself is done on the value's thread, one at a time.
        /// </summary>
        private void OnTickTimer(object? state)
        {
            if (Interlocked.Exchange(ref this.isTickPending, 1) != 0)
            {
                return;
            }

            this.dispatcher.BeginTry(() =>
            {
                try
                {
                    OnTick();
                }
                finally
                {
                    Volatile.Write(ref this.isTickPending, 0);
                }
            });
        }

        private void OnTick()
        {
            IAnimationVariable? variable = this.animationVariable;
            IAnimationStoryboard? storyboard = this.animationStoryboard;
            if (this.IsDisposed || variable is null || storyboard is null)
            {
                return;
            }

            AnimationService.UpdateTime();
            SetRawValue(variable.Value, AnimatedValueChangedReason.Animation);

            // A storyboard that no longer plays or waits to play is done (finished, or cut short).
            AnimationStoryboardStatus status = storyboard.Status;
            if (status != AnimationStoryboardStatus.Scheduled
                && status != AnimationStoryboardStatus.Playing
                && object.ReferenceEquals(storyboard, this.animationStoryboard))
            {
                EndAnimation();
                storyboard.Dispose();
            }
        }

        protected virtual string GetDebuggerDisplayName()
        {
            if (!string.IsNullOrEmpty(this.name))
            {
                return $"RawValue={RawValue}, RawPreviousValue={RawPreviousValue}, RawFinalValue={RawFinalValue}, IsAnimating={IsAnimating}, Name={Name}";
            }
            else
            {
                return $"RawValue={RawValue}, RawPreviousValue={RawPreviousValue}, RawFinalValue={RawFinalValue}, IsAnimating={IsAnimating}";
            }
        }

        private static readonly PropertyChangedEventArgs rawValuePropertyChangedEventArgs =
            new PropertyChangedEventArgs(nameof(RawValue));

        /// <summary>
        /// The dispatcher of the thread that made the value: its synchronization context (when it
        /// has one) runs the callbacks of <see cref="BeginTry"/>; without one, callbacks from that
        /// thread run at once and those from other threads fail.
        /// </summary>
        private sealed class CurrentThreadDispatcher
            : RefTrackedObject,
              IDispatcher
        {
            private readonly int threadID;
            private readonly SynchronizationContext? synchronizationContext;

            public CurrentThreadDispatcher()
            {
                this.threadID = Environment.CurrentManagedThreadId;
                this.synchronizationContext = SynchronizationContext.Current;
            }

            public bool CheckAccess() => Environment.CurrentManagedThreadId == this.threadID;

            public void VerifyAccess()
            {
                if (!CheckAccess())
                {
                    throw new InvalidOperationException("The object may not be accessed from this thread");
                }
            }

            public IAsync BeginTry(Action callback)
            {
                IAsyncSource source = Async.NewSource();

                if (this.synchronizationContext is not null)
                {
                    this.synchronizationContext.Post(_ => Run(callback, source), null);
                }
                else if (CheckAccess())
                {
                    Run(callback, source);
                }
                else
                {
                    source.Throw(new InvalidOperationException("The dispatcher's thread has no synchronization context to post to"));
                }

                return source.AsReceiveOnly();
            }

            private static void Run(Action callback, IAsyncSource source)
            {
                try
                {
                    callback();
                    source.SetResult(Result.Void);
                }
                catch (Exception ex)
                {
                    source.Throw(ExceptionDispatchInfo.Capture(ex));
                }
            }
        }
    }
}
