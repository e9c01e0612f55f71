/*
 * Wraps an IBoundsAdjustmentTransform so reads and writes of its output rectangle and input count
 * pass through a proxy that calls VerifyNotDisposed before each forward to InnerRef.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IBoundsAdjustmentTransformProxy
    : ObjectRefProxy<IBoundsAdjustmentTransform>,
      IBoundsAdjustmentTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBoundsAdjustmentTransformProxy(IBoundsAdjustmentTransform objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped transform, not the proxy, at construction.
        objectRef.VerifyNotDisposed();
    }

    public RectInt32 OutputRect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.OutputRect;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // The RectInt32 is forwarded as given; empty or negative-size rectangles are not
            // filtered here.
            InnerRef.OutputRect = value;
        }
    }

    public int InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.InputCount;
        }
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
