/*
 * Wraps an ITimerThread so that callers work through a proxy rather than the timer thread
 * directly. Each member first runs the proxy's VerifyNotDisposed check and then delegates to
 * InnerRef, so reads and writes always reflect the inner object and nothing is stored locally. For
 * events, the proxy subscribes its own wrapper delegates to the inner object. Those wrappers
 * substitute the proxy as sender and are registered with the base class together with a static
 * remover, which is used later to unsubscribe them.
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

    internal sealed class ITimerThreadProxy
        : ObjectRefProxyWithEvents<ITimerThread>,
          ITimerThread
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITimerThreadProxy(ITimerThread objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped object is checked once the base constructor has run, before the proxy is
            // handed out.
            objectRef.VerifyNotDisposed();
        }

        // TimerThread members

        public TimeSpan CurrentTime
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Each getter forwards live, so two successive reads can return different values
                // if the inner object changed in between.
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
                // The setter does no validation or change detection here; the inner object handles
                // both the assignment and any IsEnabledChanged it raises.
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
                // A null subscription returns early, so no wrapper is created and the base records
                // nothing.
                if (value is null)
                {
                    return;
                }
                // The subscriber receives this proxy as sender rather than the inner timer thread,
                // while e is passed along as is.
                ValueChangedEventHandler<bool> handlerT = (s, e) => value(this, e);
                this.AddEventHandler(value, handlerT, removeIsEnabledChangedHandler);
                InnerRef.IsEnabledChanged += handlerT;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // Removal uses the caller's original delegate, not the wrapper the inner object
                // holds. The base is expected to look up the wrapper recorded by add and run
                // removeIsEnabledChangedHandler on it.
                this.RemoveEventHandler(value, removeIsEnabledChangedHandler);
            }
        }

        /// <summary>
        /// The cast to ValueChangedEventHandler&lt;bool&gt; matches the wrappers created in the add
        /// accessor above. One static instance is shared by all proxies.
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
                // Tick wrappers follow the same pattern: the sender becomes this proxy, and the
                // TimerThreadTickEventArgs carrying the previous and current time is forwarded
                // untouched.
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
