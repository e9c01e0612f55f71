/*
 * Wraps an IAnimatedValue in an ObjectRefProxy so callers hold the proxy rather than the object
 * itself. Every member first checks that the proxy is not disposed and then forwards to InnerRef.
 * Events are rewritten so handlers receive the proxy as sender, and each subscription is recorded
 * with the base class together with a remover for its event type. Two factories build proxies: one
 * for IAnimatedValue and one for IAnimatedValue<T>.
 */
using PaintDotNet.ComponentModel;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Animation.Proxies
{
    internal sealed class IAnimatedValueProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast means any object that does not implement IAnimatedValue fails with
            // InvalidCastException.
            return new IAnimatedValueProxy((IAnimatedValue)objectRef, proxyOptions);
        }
    }

    internal sealed class IAnimatedValueProxy
        : ObjectRefProxyWithEvents<IAnimatedValue>,
          IAnimatedValue
    {
        /// <summary>
        /// Static removers that unsubscribe a stored wrapper from the inner object. The cast
        /// restores the wrapper's concrete handler type, and being static, one delegate per event
        /// type serves every subscription.
        /// </summary>
        private static readonly Action<IAnimatedValue, Delegate> removeRawValueChangedHandler =
            (innerRefT, handler) => innerRefT.RawValueChanged -= (EventHandler<AnimatedValueChangedEventArgs<double>>)handler;

        private static readonly Action<INotifyPropertyChanged, Delegate> removePropertyChangedHandler =
            (innerRefT, handler) => innerRefT.PropertyChanged -= (PropertyChangedEventHandler)handler;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAnimatedValueProxy(IAnimatedValue objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Rejects an inner object that is already disposed when the proxy is created.
            objectRef.VerifyNotDisposed();
        }

        public bool IsAnimating
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsAnimating;
            }
        }

        public double RawFinalValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RawFinalValue;
            }
        }

        public double RawPreviousValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RawPreviousValue;
            }
        }

        public double RawValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.RawValue;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.RawValue = value;
            }
        }

        public object? Tag
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Tag;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Tag = value;
            }
        }

        public event EventHandler<AnimatedValueChangedEventArgs<double>>? RawValueChanged
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();

                // Null handlers are ignored, matching the usual event behaviour.
                if (value is null)
                {
                    return;
                }

                // The wrapper swaps the inner sender for this proxy, so handlers never see the
                // wrapped object. It is recorded with the base before it is subscribed to the
                // inner object.
                EventHandler<AnimatedValueChangedEventArgs<double>> handlerProxy = (s, e) => value(this, e);
                AddEventHandler(value, handlerProxy, removeRawValueChangedHandler);
                InnerRef.RawValueChanged += handlerProxy;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // The original handler identifies the subscription, because add gave the base that
                // handler together with its wrapper.
                RemoveEventHandler(value, removeRawValueChangedHandler);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AnimateRawValue(Action<IAnimationStoryboard, IAnimationVariable> storyboardInitAsync, double? rawFinalValue = null)
        {
            VerifyNotDisposed();
            // The init callback and the optional final value reach the inner object unchanged.
            InnerRef.AnimateRawValue(storyboardInitAsync, rawFinalValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void StopAnimation()
        {
            VerifyNotDisposed();
            InnerRef.StopAnimation();
        }

        public PaintDotNet.Threading.IDispatcher Dispatcher
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Dispatcher;
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();

                if (value is null)
                {
                    return;
                }

                // Same pattern as RawValueChanged: the proxy becomes the sender, and the wrapper
                // is recorded with the base before it subscribes.
                PropertyChangedEventHandler handlerProxy = (s, e) => value(this, e);
                AddEventHandler(value, handlerProxy, removePropertyChangedHandler);
                InnerRef.PropertyChanged += handlerProxy;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                RemoveEventHandler(value, removePropertyChangedHandler);
            }
        }

    }

    internal sealed class IAnimatedValueProxyFactory<T>
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Generic counterpart; the cast fails for objects that implement only the non-generic
            // IAnimatedValue.
            return new IAnimatedValueProxy<T>((IAnimatedValue<T>)objectRef, proxyOptions);
        }
    }
}
