/*
 * Forwards ISvgPointCollection, a sequence of Point2Float values, to a wrapped object reference
 * after calling the proxy's own VerifyNotDisposed in each member. Reads go into a caller span,
 * writes come from a read-only span, and trimming takes a count, and the proxy passes all of them
 * to InnerRef without range checks of its own.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

[Equatable]
internal sealed class ISvgPointCollectionProxy
    : ObjectRefProxy<ISvgPointCollection>
    , ISvgPointCollection
{
    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgPointCollectionProxy(ISvgPointCollection objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object, not the proxy, once the base constructor has stored it.
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    public int PointsCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PointsCount;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgPointCollection Clone()
    {
        VerifyNotDisposed();
        // The clone is returned as the inner object produced it and is not wrapped in a new proxy
        // here.
        return InnerRef.Clone();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetPoints(Span<Point2Float> points, int startIndex = 0)
    {
        VerifyNotDisposed();
        // The span and startIndex, which defaults to 0, go straight to the inner object, which
        // decides what happens when they run past PointsCount.
        InnerRef.GetPoints(points, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void RemovePointsAtEnd(int pointsCount)
    {
        VerifyNotDisposed();
        // A pointsCount of zero, or one larger than PointsCount, is not screened here.
        InnerRef.RemovePointsAtEnd(pointsCount);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void UpdatePoints(ReadOnlySpan<Point2Float> points, int startIndex = 0)
    {
        VerifyNotDisposed();
        InnerRef.UpdatePoints(points, startIndex);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    ISvgAttribute ISvgAttribute.Clone()
    {
        VerifyNotDisposed();
        // The cast selects the inner object's ISvgAttribute.Clone, which returns the less specific
        // interface type.
        return ((ISvgAttribute)InnerRef).Clone();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISvgElement GetElement()
    {
        VerifyNotDisposed();
        return InnerRef.GetElement();
    }

    /// <inheritdoc/>
    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <inheritdoc/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    object ICloneable.Clone()
    {
        VerifyNotDisposed();
        return ((ICloneable)InnerRef).Clone();
    }
}
