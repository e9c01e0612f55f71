/*
 * Wraps an IAnimatedValue<T> held through an object reference and forwards its properties, methods
 * and events to InnerRef, the inner object exposed by the ObjectRefProxyWithEvents base. Reads,
 * writes and animation calls go straight through. Subscribing to any of the three events builds a
 * wrapper that re-raises the inner event with the proxy as sender. It records the wrapper with the
 * base through AddEventHandler, together with a static remover, and then attaches it to the inner
 * object; unsubscribing hands only the caller's delegate and the same remover to
 * RemoveEventHandler.
 */
using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Animation.Proxies
{
    /// <summary>
    /// Implements IAnimatedValue&lt;T&gt; itself, so the proxy can stand wherever the inner value
    /// is expected.
    /// </summary>
    internal class AnimatedValueProxy<T>
        : ObjectRefProxyWithEvents<IAnimatedValue<T>>,
          IAnimatedValue<T>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public AnimatedValueProxy(IAnimatedValue<T> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public T FinalValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.FinalValue;
        }

        public T PreviousValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PreviousValue;
        }

        public T Value
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Value;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Value = value;
        }

        /// <summary>
        /// Created once per closed type T and shared by all instances. It casts the stored Delegate
        /// back to ValueChangedEventHandler&lt;T&gt;, so only a delegate of that type may be handed
        /// to it.
        /// </summary>
        private static readonly Action<IAnimatedValue<T>, Delegate> removeValueChangedHandler = (innerRefT, handler) =>
        {
            innerRefT.ValueChanged -= (ValueChangedEventHandler<T>)handler;
        };

        public event ValueChangedEventHandler<T>? ValueChanged
        {
            add
            {
                // Listeners get this proxy as sender instead of the inner object, while the inner
                // event args pass through unchanged.
                ValueChangedEventHandler<T> eventHandler =
                    (s, e) =>
                    {
                        value!.Invoke(this, e);
                    };

                // The remove accessor supplies only the caller's delegate and the remover, so
                // whatever is needed to reach the wrapper later must come from what the base keeps
                // here.
                AddEventHandler(value, eventHandler, removeValueChangedHandler);

                // The inner object holds the wrapper, never the caller's delegate.
                InnerRef.ValueChanged += eventHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                // Detaching the caller's delegate from InnerRef directly would remove nothing,
                // because only its wrapper was attached there.
                RemoveEventHandler(value, removeValueChangedHandler);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AnimateValueTo(
            T finalValue,
            AnimationSeconds duration,
            AnimationTransitionType transitionType = AnimationTransitionType.SmoothStop)
        {
            InnerRef.AnimateValueTo(finalValue, duration, transitionType);
        }

        public bool IsAnimating
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.IsAnimating;
        }

        public double RawFinalValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RawFinalValue;
        }

        public double RawPreviousValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RawPreviousValue;
        }

        public double RawValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RawValue;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.RawValue = value;
        }

        /// <summary>
        /// Same pattern as removeValueChangedHandler, but the cast targets the double-typed raw
        /// event.
        /// </summary>
        private static readonly Action<IAnimatedValue<T>, Delegate> removeRawValueChangedHandler = (innerRefT, handler) =>
        {
            innerRefT.RawValueChanged -= (ValueChangedEventHandler<double>)handler;
        };

        public event ValueChangedEventHandler<double>? RawValueChanged
        {
            add
            {
                // Raw events carry double values, so the wrapper's type matches the cast in
                // removeRawValueChangedHandler.
                ValueChangedEventHandler<double> eventHandler =
                    (s, e) =>
                    {
                        value!.Invoke(this, e);
                    };

                AddEventHandler(value, eventHandler, removeRawValueChangedHandler);

                InnerRef.RawValueChanged += eventHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                RemoveEventHandler(value, removeRawValueChangedHandler);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AnimateRawValue(Action<IAnimationStoryboard, IAnimationVariable> storyboardInitAsync, double? rawFinalValue = null)
        {
            InnerRef.AnimateRawValue(storyboardInitAsync, rawFinalValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void StopAnimation()
        {
            InnerRef.StopAnimation();
        }

        /// <summary>
        /// Exposes the inner object's dispatcher rather than one of the proxy's own.
        /// </summary>
        public IDispatcher Dispatcher
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Dispatcher;
        }

        private static readonly Action<IAnimatedValue<T>, Delegate> removePropertyChangedHandler = (innerRefT, handler) =>
        {
            innerRefT.PropertyChanged -= (PropertyChangedEventHandler)handler;
        };

        public event PropertyChangedEventHandler? PropertyChanged
        {
            add
            {
                // Same wrapping as the other two events, re-raising PropertyChanged with the proxy
                // as sender.
                PropertyChangedEventHandler eventHandler =
                    (s, e) =>
                    {
                        value!.Invoke(this, e);
                    };

                AddEventHandler(value, eventHandler, removePropertyChangedHandler);

                InnerRef.PropertyChanged += eventHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                RemoveEventHandler(value, removePropertyChangedHandler);
            }
        }
    }
}
