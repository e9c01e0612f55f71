/*
 * Wraps an IDispatcher in an ObjectRefProxy. The factory casts the given IObjectRef to IDispatcher
 * and builds the proxy, and the proxy forwards each IDispatcher member unchanged to InnerRef.
 * InnerRef comes from the base class, built from the object and options passed to the constructor.
 */
using PaintDotNet.Concurrency;
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Threading.Proxies
{
    internal sealed class DispatcherProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if objectRef does not implement IDispatcher.
            return new DispatcherProxy((IDispatcher)objectRef, proxyOptions);
        }
    }

    internal class DispatcherProxy
        : ObjectRefProxy<IDispatcher>
        , IDispatcher
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DispatcherProxy(IDispatcher objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAsync BeginTry(Action callback)
        {
            // Returns the inner dispatcher's IAsync as is, with no wrapping.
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
