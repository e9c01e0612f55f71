/*
 * Same pattern as the dispatcher proxy, for ISynchronizationContext. The factory casts the
 * IObjectRef and constructs the proxy, and every member, including Post and Send, passes its
 * arguments straight to InnerRef. How and on which thread callbacks run is therefore decided
 * entirely by the inner context.
 */
using PaintDotNet.Concurrency;
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Threading.Proxies
{
    internal sealed class SynchronizationContextProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if objectRef does not implement
            // ISynchronizationContext.
            return new SynchronizationContextProxy((ISynchronizationContext)objectRef, proxyOptions);
        }
    }

    internal class SynchronizationContextProxy
        : ObjectRefProxy<ISynchronizationContext>
        , ISynchronizationContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SynchronizationContextProxy(ISynchronizationContext objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Post(SendOrPostCallback d, object state)
        {
            // The callback and state reach the inner context unchanged; the proxy adds no queuing
            // or checks.
            InnerRef.Post(d, state);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Send(SendOrPostCallback d, object state)
        {
            // Whether this blocks until the callback finishes depends on the inner context.
            InnerRef.Send(d, state);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAsync BeginTry(Action callback)
        {
            return InnerRef.BeginTry(callback);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CheckAccess()
        {
            return InnerRef.CheckAccess();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void VerifyAccess()
        {
            InnerRef.VerifyAccess();
        }
    }
}
