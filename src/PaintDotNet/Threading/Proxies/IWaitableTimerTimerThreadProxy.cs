/*
 * Wraps an IWaitableTimerTimerThread in a proxy that adds the IntervalMilliseconds setting to the
 * common timer thread members. Every accessor and method checks the proxy with VerifyNotDisposed
 * before delegating to InnerRef, so the proxy keeps no copy of the interval, times or enabled
 * flag. Event handlers are not attached directly. Each one is wrapped so that the proxy appears as
 * sender, and the wrapper is recorded with the base class and a static remover. A later remove,
 * given only the caller's delegate, can then detach the right wrapper from the inner object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Threading.Proxies
{
#pragma warning disable format

    internal sealed class IWaitableTimerTimerThreadProxy
        : ObjectRefProxyWithEvents<IWaitableTimerTimerThread>,
          IWaitableTimerTimerThread
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IWaitableTimerTimerThreadProxy(IWaitableTimerTimerThread objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The check on the wrapped object happens after the base constructor, so a proxy is
            // only completed for an object that passes it.
            objectRef.VerifyNotDisposed();
        }

        // IWaitableTimerTimerThread members

        public int IntervalMilliseconds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The interval is read from the inner object each time and is not cached.
                return InnerRef.IntervalMilliseconds;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // No range check is made here, so zero, negative or very large values reach the
                // inner object exactly as given.
                InnerRef.IntervalMilliseconds = value;
            }
        }

        // TimerThread members

        public TimeSpan CurrentTime
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.CurrentTime;
            }
        }
        public bool IsEnabled
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsEnabled;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Enabling or disabling is done entirely by the inner object. Its IsEnabledChanged
                // reaches proxy subscribers through the wrappers below.
                InnerRef.IsEnabled = value;
            }
        }
        public string Name
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Name;
            }
        }
        public TimeSpan PreviousTime
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PreviousTime;
            }
        }

        public TimerThreadResolutionOption ResolutionOption
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ResolutionOption;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.ResolutionOption = value;
            }
        }

        public event ValueChangedEventHandler<bool> IsEnabledChanged
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();
                // Null handlers are skipped, leaving both the base record and the inner event
                // untouched.
                if (value is null)
                {
                    return;
                }
                // The inner sender is replaced with this proxy, so subscribers never see the
                // wrapped object. The ValueChangedEventArgs pass through unchanged.
                ValueChangedEventHandler<bool> handlerT = (s, e) => value(this, e);
                this.AddEventHandler(value, handlerT, removeIsEnabledChangedHandler);
                InnerRef.IsEnabledChanged += handlerT;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // The inner event holds only the wrapper. The base must map the caller's delegate
                // back to it and invoke removeIsEnabledChangedHandler to unsubscribe.
                this.RemoveEventHandler(value, removeIsEnabledChangedHandler);
            }
        }

        /// <summary>
        /// This is a static remover shared by all instances. Its cast succeeds because the add
        /// accessor only records wrappers of type ValueChangedEventHandler&lt;bool&gt; for this
        /// event.
        /// </summary>
        private static readonly Action<ITimerThread, Delegate> removeIsEnabledChangedHandler = (innerRefT, handler) => innerRefT.IsEnabledChanged -= (ValueChangedEventHandler<bool>)handler;

        public event TimerThreadTickEventHandler Tick
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();
                if (value is null)
                {
                    return;
                }
                // Tick handlers get the same treatment: this proxy becomes the sender, and the
                // tick args with their previous and current times are forwarded as raised.
                TimerThreadTickEventHandler handlerT = (s, e) => value(this, e);
                this.AddEventHandler(value, handlerT, removeTickHandler);
                InnerRef.Tick += handlerT;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                this.RemoveEventHandler(value, removeTickHandler);
            }
        }

        private static readonly Action<ITimerThread, Delegate> removeTickHandler = (innerRefT, handler) => innerRefT.Tick -= (TimerThreadTickEventHandler)handler;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CheckAccess()
        {
            VerifyNotDisposed();
            return InnerRef.CheckAccess();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Pulse()
        {
            VerifyNotDisposed();
            InnerRef.Pulse();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void VerifyAccess()
        {
            VerifyNotDisposed();
            InnerRef.VerifyAccess();
        }
    }

#pragma warning restore format
}
