using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace PaintDotNet.Animation;

/// <summary>
/// STAND-IN for the Windows animation manager (UI Animation's COM manager, timer, transition
/// factory and transition library), which is not part of this build. It makes plain managed
/// objects instead, consistent with the stand-in in AnimatedValue.NonGeneric.cs: an animation ends
/// as it begins, each scheduled transition puts its variable on the transition's final value at
/// once (a transition without a final value, such as a constant or reversal one, leaves the value
/// where it is), and storyboards finish as soon as they are scheduled. The timer reads a stopwatch.
/// </summary>
internal sealed class UIAnimationFactory
    : IAnimationFactory
{
    public static UIAnimationFactory Instance { get; } = new UIAnimationFactory();

    private UIAnimationFactory()
    {
    }

    public IAnimationManager CreateManager() => new Manager();

    public IAnimationTimer CreateTimer() => new Timer();

    public IAnimationTransitionFactory CreateTransitionFactory() => new TransitionFactory();

    public IAnimationTransitionLibrary CreateTransitionLibrary() => new TransitionLibrary();

    private static readonly InteropErrorInfo ok = new InteropErrorInfo(0, 0);

    private sealed class Manager
        : RefTrackedObject,
          IAnimationManager
    {
        private IAnimationManagerEventHandler? eventHandler;
        private AnimationMode mode = AnimationMode.SystemDefault;

        // Nothing ever stays running, so the manager is always idle.
        public AnimationMode InitialServiceMode => AnimationMode.SystemDefault;

        public AnimationManagerStatus Status => AnimationManagerStatus.Idle;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.eventHandler = null;
            }

            base.Dispose(disposing);
        }

        public void SetManagerEventHandler(IAnimationManagerEventHandler handler)
        {
            VerifyNotDisposed();
            this.eventHandler = handler;
        }

        public InteropErrorInfo TryAbandonAllStoryboards() => ok;

        public InteropErrorInfo TryCreateAnimationVariable(double initialValue, out IAnimationVariable variable)
        {
            VerifyNotDisposed();
            variable = new Variable(initialValue);
            return ok;
        }

        public InteropErrorInfo TryCreateStoryboard(out IAnimationStoryboard storyboard)
        {
            VerifyNotDisposed();
            storyboard = new Storyboard();
            return ok;
        }

        public InteropErrorInfo TryFinishAllStoryboards(AnimationSeconds completionDeadline) => ok;

        public InteropErrorInfo TryPause() => ok;

        public InteropErrorInfo TryResume() => ok;

        public InteropErrorInfo TryScheduleTransition(IAnimationVariable variable, IAnimationTransition transition, AnimationSeconds timeNow)
        {
            VerifyNotDisposed();
            Transition.Apply(transition, variable, null);
            return ok;
        }

        /// <summary>
        /// Reports S_FALSE when the mode was already set, as the native manager does.
        /// </summary>
        public InteropErrorInfo TrySetAnimationMode(AnimationMode mode)
        {
            VerifyNotDisposed();
            AnimationMode oldMode = this.mode;
            this.mode = mode;
            return new InteropErrorInfo(oldMode == mode ? 1 : 0, 0);
        }

        public InteropErrorInfo TryShutdown() => ok;

        /// <summary>
        /// Values change when transitions are scheduled, never on an update.
        /// </summary>
        public InteropErrorInfo TryUpdate(AnimationSeconds timeNow, out AnimationUpdateResult result)
        {
            VerifyNotDisposed();
            result = AnimationUpdateResult.NoChange;
            return ok;
        }
    }

    private sealed class Timer
        : RefTrackedObject,
          IAnimationTimer
    {
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private bool isEnabled;

        public bool IsEnabled
        {
            get => this.isEnabled;
            set => this.isEnabled = value;
        }

        public AnimationSeconds Time => (AnimationSeconds)this.stopwatch.Elapsed.TotalSeconds;
    }

    private sealed class Variable
        : RefTrackedObject,
          IAnimationVariable
    {
        private double value;
        private double previousValue;
        private double lowerBound = double.NegativeInfinity;
        private double upperBound = double.PositiveInfinity;
        private AnimationRoundingMode roundingMode = AnimationRoundingMode.Nearest;
        private IAnimationVariableChangeHandler? changeHandler;
        private IAnimationVariableIntegerChangeHandler? integerChangeHandler;

        public Variable(double initialValue)
        {
            this.value = initialValue;
            this.previousValue = initialValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.changeHandler = null;
                this.integerChangeHandler = null;
            }

            base.Dispose(disposing);
        }

        public double Value => this.value;

        // No transition is ever under way, so the final value is the value.
        public double FinalValue => this.value;

        public double PreviousValue => this.previousValue;

        public int IntegerValue => Round(this.value);

        public int FinalIntegerValue => Round(this.value);

        public int PreviousIntegerValue => Round(this.previousValue);

        public IAnimationStoryboard GetCurrentStoryboard() => null!;

        public void SetLowerBound(double bound) => this.lowerBound = bound;

        public void SetUpperBound(double bound) => this.upperBound = bound;

        public void SetRoundingMode(AnimationRoundingMode mode) => this.roundingMode = mode;

        public void SetVariableChangeHandler(IAnimationVariableChangeHandler handler) => this.changeHandler = handler;

        public void SetVariableIntegerChangeHandler(IAnimationVariableIntegerChangeHandler handler) => this.integerChangeHandler = handler;

        private int Round(double x)
        {
            switch (this.roundingMode)
            {
                case AnimationRoundingMode.Floor:
                    return (int)Math.Floor(x);

                case AnimationRoundingMode.Ceiling:
                    return (int)Math.Ceiling(x);

                default:
                    return (int)Math.Round(x, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Puts the value (kept within the bounds) in place at once and tells the change handlers.
        /// </summary>
        public void SetValue(double newValue, IAnimationStoryboard? storyboard)
        {
            newValue = Math.Clamp(newValue, this.lowerBound, Math.Max(this.lowerBound, this.upperBound));
            double oldValue = this.value;
            if (oldValue.Equals(newValue))
            {
                return;
            }

            this.previousValue = oldValue;
            this.value = newValue;

            this.changeHandler?.OnValueChanged(
                storyboard is null ? default : new RefCreator<IAnimationStoryboard>(storyboard),
                new RefCreator<IAnimationVariable>(this),
                newValue,
                oldValue);

            int oldIntegerValue = Round(oldValue);
            int newIntegerValue = Round(newValue);
            if (oldIntegerValue != newIntegerValue)
            {
                this.integerChangeHandler?.OnIntegerValueChanged(
                    storyboard is null ? default : new RefCreator<IAnimationStoryboard>(storyboard),
                    new RefCreator<IAnimationVariable>(this),
                    newIntegerValue,
                    oldIntegerValue);
            }
        }
    }

    private sealed class Transition
        : RefTrackedObject,
          IAnimationTransition
    {
        private readonly AnimationSeconds duration;
        private readonly double? finalValue;
        private double? initialValue;

        public Transition(AnimationSeconds duration, double? finalValue)
        {
            this.duration = duration;
            this.finalValue = finalValue;
        }

        public AnimationSeconds Duration => this.duration;

        public bool IsDurationKnown => true;

        public bool IsStoryboardActive => false;

        public void SetInitialValue(double value) => this.initialValue = value;

        public void SetInitialVelocity(double velocity)
        {
        }

        /// <summary>
        /// The value the variable ends on: the transition's final value when it has one, else the
        /// initial value it was given, else the variable's own value.
        /// </summary>
        public static void Apply(IAnimationTransition transition, IAnimationVariable variable, IAnimationStoryboard? storyboard)
        {
            if (transition is Transition t && variable is Variable v)
            {
                double? endValue = t.finalValue ?? t.initialValue;
                if (endValue is double value)
                {
                    v.SetValue(value, storyboard);
                }
            }
        }
    }

    private sealed class TransitionFactory
        : RefTrackedObject,
          IAnimationTransitionFactory
    {
        /// <summary>
        /// No interpolator runs, so the transition keeps the variable's value.
        /// </summary>
        public IAnimationTransition CreateTransition(IAnimationInterpolator interpolator) => new Transition(0, null);
    }

    private sealed class TransitionLibrary
        : RefTrackedObject,
          IAnimationTransitionLibrary
    {
        public IAnimationTransition CreateAccelerateDecelerateTransition(AnimationSeconds duration, double finalValue, double accelerationRatio, double decelerationRatio) => new Transition(duration, finalValue);

        public IAnimationTransition CreateConstantTransition(AnimationSeconds duration) => new Transition(duration, null);

        public IAnimationTransition CreateCubicTransition(AnimationSeconds duration, double finalValue, double finalVelocity) => new Transition(duration, finalValue);

        public IAnimationTransition CreateDiscreteTransition(AnimationSeconds delay, double finalValue, AnimationSeconds hold) => new Transition(delay.Seconds + hold.Seconds, finalValue);

        public IAnimationTransition CreateInstantaneousTransition(double finalValue) => new Transition(0, finalValue);

        public IAnimationTransition CreateLinearTransition(AnimationSeconds duration, double finalValue) => new Transition(duration, finalValue);

        public IAnimationTransition CreateLinearTransitionFromSpeed(double speed, double finalValue) => new Transition(0, finalValue);

        public IAnimationTransition CreateParabolicTransitionFromAcceleration(double finalValue, double finalVelocity, double acceleration) => new Transition(0, finalValue);

        public IAnimationTransition CreateReversalTransition(AnimationSeconds duration) => new Transition(duration, null);

        public IAnimationTransition CreateSinusoidalTransitionFromRange(AnimationSeconds duration, double minimumValue, double maximumValue, AnimationSeconds period, AnimationSlope slope) => new Transition(duration, null);

        public IAnimationTransition CreateSinusoidalTransitionFromVelocity(AnimationSeconds duration, AnimationSeconds period) => new Transition(duration, null);

        public IAnimationTransition CreateSmoothStopTransition(AnimationSeconds maximumDuration, double finalValue) => new Transition(maximumDuration, finalValue);
    }

    /// <summary>
    /// Collects the transitions added while building; scheduling plays them all to their end at
    /// once, in the order they were added, and the storyboard is then finished.
    /// </summary>
    private sealed class Storyboard
        : RefTrackedObject,
          IAnimationStoryboard
    {
        private readonly List<(IAnimationVariable Variable, IAnimationTransition Transition)> transitions = new();
        private AnimationStoryboardStatus status = AnimationStoryboardStatus.Building;
        private IAnimationStoryboardEventHandler? eventHandler;
        private nint nextKeyFrame;

        public AnimationSeconds ElapsedTime => 0;

        public AnimationStoryboardStatus Status => this.status;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.transitions.Clear();
                this.eventHandler = null;
            }

            base.Dispose(disposing);
        }

        public AnimationKeyFrame AddKeyFrameAfterTransition(IAnimationTransition transition) => new AnimationKeyFrame(++this.nextKeyFrame);

        public AnimationKeyFrame AddKeyFrameAtOffset(AnimationKeyFrame existingKeyFrame, AnimationSeconds offset) => new AnimationKeyFrame(++this.nextKeyFrame);

        public void AddTransition(IAnimationVariable variable, IAnimationTransition transition) => this.transitions.Add((variable, transition));

        public void AddTransitionAtKeyFrame(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame) => this.transitions.Add((variable, transition));

        public void AddTransitionBetweenKeyFrames(IAnimationVariable variable, IAnimationTransition transition, AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame) => this.transitions.Add((variable, transition));

        public void HoldVariable(IAnimationVariable variable)
        {
        }

        public void RepeatBetweenKeyFrames(AnimationKeyFrame startKeyFrame, AnimationKeyFrame endKeyFrame, int repetitionCount)
        {
        }

        public void SetStoryboardEventHandler(IAnimationStoryboardEventHandler handler) => this.eventHandler = handler;

        public InteropErrorInfo TryAbandon()
        {
            SetStatus(AnimationStoryboardStatus.Cancelled);
            return ok;
        }

        public InteropErrorInfo TryConclude() => ok;

        public InteropErrorInfo TryFinish(AnimationSeconds completionDeadline) => ok;

        public InteropErrorInfo TrySchedule(AnimationSeconds timeNow, out AnimationSchedulingResult result)
        {
            VerifyNotDisposed();

            if (this.status != AnimationStoryboardStatus.Building)
            {
                result = AnimationSchedulingResult.AlreadyScheduled;
                return ok;
            }

            SetStatus(AnimationStoryboardStatus.Scheduled);
            SetStatus(AnimationStoryboardStatus.Playing);

            foreach ((IAnimationVariable variable, IAnimationTransition transition) in this.transitions)
            {
                Transition.Apply(transition, variable, this);
            }

            this.eventHandler?.OnUpdated(new RefCreator<IAnimationStoryboard>(this));
            SetStatus(AnimationStoryboardStatus.Finished);

            result = AnimationSchedulingResult.Succeeded;
            return ok;
        }

        private void SetStatus(AnimationStoryboardStatus newStatus)
        {
            AnimationStoryboardStatus previousStatus = this.status;
            if (previousStatus == newStatus || previousStatus == AnimationStoryboardStatus.Finished || previousStatus == AnimationStoryboardStatus.Cancelled)
            {
                return;
            }

            this.status = newStatus;
            this.eventHandler?.OnStatusChanged(new RefCreator<IAnimationStoryboard>(this), newStatus, previousStatus);
        }
    }
}
