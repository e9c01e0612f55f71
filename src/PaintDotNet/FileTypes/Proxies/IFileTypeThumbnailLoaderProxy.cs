/*
 * A thumbnail loader is wrapped so that TryLoadThumbnail runs the proxy's VerifyNotDisposed before
 * forwarding to InnerRef.
 */
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeThumbnailLoaderProxy
    : ObjectRefProxy<IFileTypeThumbnailLoader>, IFileTypeThumbnailLoader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeThumbnailLoaderProxy(
        IFileTypeThumbnailLoader objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IIccBitmapSource? TryLoadThumbnail(Stream stream)
    {
        VerifyNotDisposed();
        // A null result from the inner loader passes through as null. The proxy neither reads nor
        // repositions the stream.
        return InnerRef.TryLoadThumbnail(stream);
    }
}
