/*
 * Supplies IUserFilesServiceInternalProxy objects to the generic proxy machinery through
 * CreateProxy.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.AppModel.Proxies
{
    internal sealed class IUserFilesServiceInternalProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // A reference that does not implement IUserFilesServiceInternal makes the cast throw
            // InvalidCastException before any proxy exists.
            return new IUserFilesServiceInternalProxy((IUserFilesServiceInternal)objectRef, proxyOptions);
        }
    }
}
