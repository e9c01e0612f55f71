/*
 * Builds an IFileTypeDocumentProxy around an object reference after casting it to
 * IFileTypeDocument. If the cast fails, InvalidCastException is thrown and no proxy is made.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

#nullable enable

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeDocumentProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeDocumentProxy(
                (IFileTypeDocument)objectRef,
                proxyOptions);
        }
    }
}
