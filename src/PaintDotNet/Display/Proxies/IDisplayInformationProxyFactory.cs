/*
 * Turns an IObjectRef that implements IDisplayInformation into an IDisplayInformationProxy.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Display.Proxies
{
    internal sealed class IDisplayInformationProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // IDisplayInformation.
            return new IDisplayInformationProxy(
                (IDisplayInformation)objectRef,
                proxyOptions
                );
        }
    }
}
