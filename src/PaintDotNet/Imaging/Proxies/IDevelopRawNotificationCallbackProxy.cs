/*
 * Forwards change notifications to a wrapped IDevelopRawNotificationCallback and runs the proxy's
 * disposal check before each forward; the constructor also checks the wrapped callback itself.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed unsafe class IDevelopRawNotificationCallbackProxy
        : ObjectRefProxy<IDevelopRawNotificationCallback>
        , IDevelopRawNotificationCallback
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDevelopRawNotificationCallbackProxy(IDevelopRawNotificationCallback objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Notify(RawChangeNotification notification)
        {
            VerifyNotDisposed();
            // The notification value is passed through unchanged; the proxy adds no filtering or
            // queuing.
            InnerRef.Notify(notification);
        }
    }
}
