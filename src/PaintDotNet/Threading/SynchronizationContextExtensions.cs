/*
 * Convenience overloads of SynchronizationContext.Post and Send. A bare callback is sent with null
 * state, an Action is wrapped in a callback that ignores the state, and an Action<T> has its value
 * passed as the state and cast back to T inside the callback. Under SynchronizationContext's
 * contract, Post queues the work and Send runs it before returning.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal static class SynchronizationContextExtensions
    {
        /// <summary>
        /// Implicates the Post() overload that takes a SendOrPostCallback
        /// </summary>
        public static void Post(this SynchronizationContext syncContext, SendOrPostCallback callback)
        {
            // Checking here makes a null callback fail at the call site, not later on the
            // context's thread.
            callback.IsNotNull(nameof(callback));
            syncContext.Post(callback, null);
        }

        public static void Post(this SynchronizationContext syncContext, Action action)
        {
            action.IsNotNull(nameof(action));
            // The lambda captures action, and the null state passed with it is ignored.
            syncContext.Post((object _) => action(), null);
        }

        public static void Post<T>(this SynchronizationContext syncContext, Action<T> action, T value)
        {
            action.IsNotNull(nameof(action));
            // The value travels as object state; a value-type T is boxed here and unboxed by the
            // cast.
            syncContext.Post(context => action((T)context), value);
        }

        /// <summary>
        /// Implicates the Send() overload that takes a SendOrPostCallback
        /// </summary>
        public static void Send(this SynchronizationContext syncContext, SendOrPostCallback callback)
        {
            callback.IsNotNull(nameof(callback));
            syncContext.Send(callback, null);
        }

        public static void Send(this SynchronizationContext syncContext, Action action)
        {
            action.IsNotNull(nameof(action));
            syncContext.Send((object _) => action(), null);
        }

        public static void Send<T>(this SynchronizationContext syncContext, Action<T> action, T value)
        {
            action.IsNotNull(nameof(action));
            // Because Send runs before returning, any exception thrown by the action appears on
            // the calling side under the base SynchronizationContext.
            syncContext.Send(context => action((T)context), value);
        }
    }
}
