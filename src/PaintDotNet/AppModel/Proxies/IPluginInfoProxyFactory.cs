/*
 * Builds IPluginInfoProxy instances for the generic proxy machinery.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.AppModel.Proxies
{
    internal sealed class IPluginInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if the reference does not implement
            // IPluginInfo.
            return new IPluginInfoProxy((IPluginInfo)objectRef, proxyOptions);
        }
    }
}
