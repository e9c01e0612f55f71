/*
 * Builds an IFileTypeDocumentFactoryProxy around an object reference after casting it to
 * IFileTypeDocumentFactory, which throws InvalidCastException if the object does not implement
 * that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

#nullable enable

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeDocumentFactoryProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeDocumentFactoryProxy(
                (IFileTypeDocumentFactory)objectRef,
                proxyOptions);
        }
    }
}
