/*
 * Builds an IFileTypeDocumentColorContextProviderProxy for an object reference by first casting it
 * to the provider interface, so an object without that interface fails with InvalidCastException
 * before any proxy exists.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

#nullable enable

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeDocumentColorContextProviderProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeDocumentColorContextProviderProxy(
                (IFileTypeDocumentColorContextProvider)objectRef,
                proxyOptions);
        }
    }
}
