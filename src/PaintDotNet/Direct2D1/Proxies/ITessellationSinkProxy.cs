/*
 * Forwards an ITessellationSink, which takes spans of Triangle values and a Close call, to a
 * wrapped reference, calling the proxy's VerifyNotDisposed before each call.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

[Equatable]
internal sealed class ITessellationSinkProxy
    : ObjectRefProxy<ITessellationSink>
    , ITessellationSink
{
    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITessellationSinkProxy(ITessellationSink objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void AddTriangles(ReadOnlySpan<Triangle> triangles)
    {
        VerifyNotDisposed();
        // The triangle span is passed through as given; the proxy adds no check on its length or
        // on whether Close has already been called.
        InnerRef.AddTriangles(triangles);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Close()
    {
        VerifyNotDisposed();
        InnerRef.Close();
    }
}
