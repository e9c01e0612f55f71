/*
 * Creates an IFileTypeSaverProxy by casting an object reference to IFileTypeSaver.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeSaverProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// A reference that is not an IFileTypeSaver throws InvalidCastException.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IFileTypeSaverProxy((IFileTypeSaver)objectRef, proxyOptions);
}
