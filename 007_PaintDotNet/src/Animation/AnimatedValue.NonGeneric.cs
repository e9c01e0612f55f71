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
    /// No animation manager runs here (the Windows animation manager behind the animation service
    /// is not part of this build), so an animation ends as it begins: the value lands on its final
    /// value at once, with <see cref="AnimatedValueChangedReason.Animation"/> as the reason, and no
    /// animation variable or storyboard is made.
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

        /// <summary>
        /// Always false: without an animation manager no animation stays running.
        /// </summary>
        public bool IsAnimating => false;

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
        /// The value itself, as no animation is running.
        /// </summary>
        public double RawFinalValue => this.rawValue;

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
        /// Without an animation manager, the value goes to <paramref name="rawFinalValue"/> at once
        /// (when given); <paramref name="storyboardInitAsync"/> is not called, since there is no
        /// storyboard or variable to give it.
        /// </summary>
        public void AnimateRawValue(Action<IAnimationStoryboard, IAnimationVariable>? storyboardInitAsync, double? rawFinalValue = null)
        {
            VerifyNotDisposed();
            StopAnimation();

            if (rawFinalValue is double finalValue)
            {
                SetRawValue(finalValue, AnimatedValueChangedReason.Animation);
            }
        }

        /// <summary>
        /// Animates the raw value to <paramref name="rawFinalValue"/>; the duration and curve only
        /// shape the path, and without an animation manager the value reaches its end at once.
        /// </summary>
        public void AnimateRawValueTo(double rawFinalValue, AnimationSeconds duration, AnimationTransitionType transitionType = AnimationTransitionType.SmoothStop)
        {
            AnimateRawValue(null, rawFinalValue);
        }

        /// <summary>
        /// Nothing runs to stop: animations end as they begin.
        /// </summary>
        public void StopAnimation()
        {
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
