/*
 * Produces IProgressiveLevelControlProxy wrappers; reads and writes of CurrentLevel both pass
 * through the proxy's disposal check.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IProgressiveLevelControlProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast requires objectRef to implement IProgressiveLevelControl, or
            // InvalidCastException is thrown.
            return new IProgressiveLevelControlProxy((IProgressiveLevelControl)objectRef, proxyOptions);
        }
    }
}
