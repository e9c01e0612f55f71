/*
 * Builds ITransformGraphProxy instances for the proxy factory mechanism.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ITransformGraphProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException if objectRef is not an
            // ITransformGraph.
            return new ITransformGraphProxy((ITransformGraph)objectRef, proxyOptions);
        }
    }
}
