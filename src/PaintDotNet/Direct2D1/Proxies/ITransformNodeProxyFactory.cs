/*
 * Builds ITransformNodeProxy instances for the proxy factory mechanism.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ITransformNodeProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException if objectRef is not an ITransformNode.
            return new ITransformNodeProxy((ITransformNode)objectRef, proxyOptions);
        }
    }
}
