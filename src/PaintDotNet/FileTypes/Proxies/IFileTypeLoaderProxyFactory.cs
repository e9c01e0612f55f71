/*
 * Builds an IFileTypeLoaderProxy around an object reference for the ObjectRefProxyFactory
 * machinery.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeLoaderProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// Any object that is not an IFileTypeLoader fails the cast with InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IFileTypeLoaderProxy((IFileTypeLoader)objectRef, proxyOptions);
}
