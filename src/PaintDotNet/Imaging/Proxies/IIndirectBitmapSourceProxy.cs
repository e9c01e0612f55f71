/*
 * Wraps an IIndirectBitmapSource so that each access first checks the proxy is still alive and
 * then forwards the call to the wrapped object. The proxy holds no state beyond what
 * ObjectRefProxy keeps.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIndirectBitmapSourceProxy<TPixelSource, TPixelDst>
    : ObjectRefProxy<IIndirectBitmapSource<TPixelSource, TPixelDst>>,
    IIndirectBitmapSource<TPixelSource, TPixelDst>
    where TPixelSource : unmanaged, INaturalPixelInfo
    where TPixelDst : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IIndirectBitmapSourceProxy(IIndirectBitmapSource<TPixelSource, TPixelDst> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This runs after the base constructor and checks the wrapped object, so a proxy is never
        // built around an object that is already disposed.
        objectRef.VerifyNotDisposed();
    }

    public RegionPtr<TPixelSource> SourceBuffer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The check comes before the forward, so a disposed proxy fails before the inner
            // object is touched.
            VerifyNotDisposed();
            return InnerRef.SourceBuffer;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void TransformSourceBuffer(RegionPtr<TPixelDst> dst)
    {
        VerifyNotDisposed();
        // The destination region is passed on unchanged.
        InnerRef.TransformSourceBuffer(dst);
    }
}
