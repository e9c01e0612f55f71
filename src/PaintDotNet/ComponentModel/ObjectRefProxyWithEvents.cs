/*
 * Lets a proxy forward events from its inner reference. It records each client handler together
 * with the proxy handler used on the inner object and the function that detaches that proxy
 * handler. RemoveEventHandler takes the newest matching record out under Sync and detaches outside
 * the lock. Dispose swaps the whole list out under Sync and detaches every remaining proxy
 * handler, newest first. Handlers a client never removed therefore do not stay attached to the
 * inner reference.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.ComponentModel
{
    internal abstract class ObjectRefProxyWithEvents<T> : ObjectRefProxy<T>
        where T : class, IObjectRef
    {
        // This list exists so we won't forget about proxied outer handlers if the client forgets to unhandle them.
        private List<(Delegate clientHandler, Delegate proxyHandler, Action<T, Delegate> removeProxyHandlerFn)>?
            clientHandlerToRemoveProxyHandlerFnMap;

        public ObjectRefProxyWithEvents(T objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The list is taken and cleared under the lock, and the detach functions run after
                // the lock is released. Each recorded handler is then detached once, and no detach
                // runs while Sync is held.
                List<(Delegate clientHandler, Delegate proxyHandler, Action<T, Delegate> removeProxyHandlerFn)>?
                    clientHandlerToRemoveProxyHandlerFnMap;
                lock (this.Sync)
                {
                    clientHandlerToRemoveProxyHandlerFnMap = this.clientHandlerToRemoveProxyHandlerFnMap;
                    this.clientHandlerToRemoveProxyHandlerFnMap = null;
                }

                if (clientHandlerToRemoveProxyHandlerFnMap != null)
                {
                    for (int ii = clientHandlerToRemoveProxyHandlerFnMap.Count - 1; ii >= 0; --ii)
                    {
                        var tuple = clientHandlerToRemoveProxyHandlerFnMap[ii];
                        tuple.removeProxyHandlerFn(this.InnerRef, tuple.proxyHandler);
                    }
                }
            }

            base.Dispose(disposing);
        }

        protected void AddEventHandler(
            Delegate clientHandler,
            Delegate proxyHandler,
            Action<T, Delegate> removeProxyHandlerFn)
        {
            this.VerifyNotDisposed();

            // A null client handler is ignored and leaves no record, just as RemoveEventHandler
            // ignores it.
            if (clientHandler == null)
            {
                return;
            }

            lock (this.Sync)
            {
                // state may have changed
                this.VerifyNotDisposed();

                if (this.clientHandlerToRemoveProxyHandlerFnMap == null)
                {
                    // The list is created lazily with a capacity of one, because many proxies
                    // never record more than one handler.
                    this.clientHandlerToRemoveProxyHandlerFnMap = new List<(Delegate, Delegate, Action<T, Delegate>)>(1);
                }

                this.clientHandlerToRemoveProxyHandlerFnMap.Add((clientHandler, proxyHandler, removeProxyHandlerFn));
            }
        }

        protected void RemoveEventHandler(Delegate clientHandler, Action<T, Delegate> removeProxyHandlerFn)
        {
            this.VerifyNotDisposed();

            if (clientHandler == null)
            {
                return;
            }

            Delegate? proxyHandler = null;

            lock (this.Sync)
            {
                if (this.clientHandlerToRemoveProxyHandlerFnMap == null)
                {
                    return;
                }

                // The search runs from the end, so when the same handler was added more than once,
                // one call removes only the newest record. Matching also needs the same remove
                // function, which keeps one client handler on two different events apart.
                for (int i = this.clientHandlerToRemoveProxyHandlerFnMap.Count - 1; i >= 0; --i)
                {
                    var item = this.clientHandlerToRemoveProxyHandlerFnMap[i];
                    if (item.clientHandler == clientHandler && item.removeProxyHandlerFn == removeProxyHandlerFn)
                    {
                        this.clientHandlerToRemoveProxyHandlerFnMap.RemoveAt(i);
                        proxyHandler = item.proxyHandler;
                        break;
                    }
                }
            }

            // With no matching record, nothing is detached from the inner reference.
            if (proxyHandler != null)
            {
                removeProxyHandlerFn(this.InnerRef, proxyHandler);
            }
        }
    }
}
