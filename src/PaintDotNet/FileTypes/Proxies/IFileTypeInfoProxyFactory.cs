/*
 * Builds an IFileTypeInfoProxy for an object reference, casting it to IFileTypeInfo, which throws
 * InvalidCastException for any other type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeInfoProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeInfoProxy((IFileTypeInfo)objectRef, proxyOptions);
        }
    }
}
