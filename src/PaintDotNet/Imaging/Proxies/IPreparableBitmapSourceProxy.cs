/*
 * Wraps an IPreparableBitmapSource, forwarding its single preparation call after checking that the
 * proxy has not been disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IPreparableBitmapSourceProxy
    : ObjectRefProxy<IPreparableBitmapSource>,
    IPreparableBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPreparableBitmapSourceProxy(IPreparableBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Refuses to wrap an object that has already been disposed.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryPrepareNextStage()
    {
        VerifyNotDisposed();
        // The inner object's result is returned unchanged.
        return InnerRef.TryPrepareNextStage();
    }
}
