/*
 * Creates an IFileTypeThumbnailLoaderProxy by casting an object reference to
 * IFileTypeThumbnailLoader.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeThumbnailLoaderProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// A reference of any other type throws InvalidCastException at the cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
        new IFileTypeThumbnailLoaderProxy((IFileTypeThumbnailLoader)objectRef, proxyOptions);
}
