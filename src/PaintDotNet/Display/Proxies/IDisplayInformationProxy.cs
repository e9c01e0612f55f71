/*
 * Wraps an IDisplayInformation reference in a proxy that checks, on every member, that the proxy
 * is not disposed and then forwards to InnerRef. The AdvancedColorInfoChanged event is re-raised
 * with the proxy as sender: a wrapping delegate is subscribed to the inner object, and the base
 * class's AddEventHandler and RemoveEventHandler are given the caller's handler together with a
 * static remover that unsubscribes from the inner object. IDisplayInformationProxyFactory builds
 * these proxies.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Gdi;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Display.Proxies
{
    internal sealed class IDisplayInformationProxy
        : ObjectRefProxyWithEvents<
            IDisplayInformation
            >,
        IDisplayInformation
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDisplayInformationProxy(
            IDisplayInformation objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(
                objectRef,
                proxyOptions
                )
        {
            // Rejects an inner object that is already disposed at construction time; each member
            // later checks the proxy's own disposal.
            objectRef.VerifyNotDisposed();
        }

        public AdvancedColorInfo AdvancedColorInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.AdvancedColorInfo;
            }
        }

        public GdiMonitor Monitor
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();
                return this.InnerRef.Monitor;
            }
        }

        public event ValueChangedEventHandler<AdvancedColorInfo> AdvancedColorInfoChanged
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                this.VerifyNotDisposed();
                // A null handler is ignored, so nothing is recorded or subscribed.
                if (value is null)
                {
                    return;
                }

                // The wrapper swaps the inner sender for this proxy, so subscribers never receive
                // the unwrapped object.
                var handlerProxy = new ValueChangedEventHandler<AdvancedColorInfo>(
                    (s, e) => value(this, e)
                    );

                // The caller's handler is the key passed here and to RemoveEventHandler, while the
                // wrapper is the delegate the inner object actually holds.
                this.AddEventHandler(
                    value,
                    handlerProxy,
                    removeAdvancedColorInfoChangedHandler
                    );

                this.InnerRef.AdvancedColorInfoChanged += handlerProxy;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                this.VerifyNotDisposed();
                this.RemoveEventHandler(
                    value,
                    removeAdvancedColorInfoChangedHandler
                    );
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Refresh()
        {
            this.VerifyNotDisposed();
            this.InnerRef.Refresh();
        }

        /// <summary>
        /// Static, so it captures no proxy; it takes the inner object and a handler, casts the
        /// handler back to the event's delegate type and unsubscribes it.
        /// </summary>
        private static readonly Action<
            IDisplayInformation,
            Delegate
            > removeAdvancedColorInfoChangedHandler =
                (innerRefT, handler) =>
                    innerRefT.AdvancedColorInfoChanged -=
                        (ValueChangedEventHandler<AdvancedColorInfo>)handler;

    }
}
