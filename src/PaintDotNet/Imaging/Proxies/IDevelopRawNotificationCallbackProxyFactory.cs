/*
 * Builds an IDevelopRawNotificationCallbackProxy from a generic IObjectRef; a non-null object that
 * does not implement IDevelopRawNotificationCallback makes the direct cast throw
 * InvalidCastException.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IDevelopRawNotificationCallbackProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IDevelopRawNotificationCallbackProxy((IDevelopRawNotificationCallback)objectRef, proxyOptions);
        }
    }
}
