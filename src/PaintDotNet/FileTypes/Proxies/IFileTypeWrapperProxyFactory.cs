/*
 * Creates an IFileTypeWrapperProxy by casting an object reference to IFileTypeWrapper.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeWrapperProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// A reference that is not an IFileTypeWrapper throws InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IFileTypeWrapperProxy((IFileTypeWrapper)objectRef, proxyOptions);
}
