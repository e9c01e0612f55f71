/*
 * Wraps an ISelectionMaskBitmaps and forwards each of its members. Every getter and method first
 * calls VerifyNotDisposed, so a call on a disposed proxy fails before the inner object is touched.
 * Results come straight from the inner object and are not wrapped in proxies of their own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Canvas.Proxies;

/// <summary>
/// The proxy ISelectionMaskBitmapsProxyFactory (ProxiesSegment.cs) makes: forwards every member
/// of the selection mask bitmaps, checking for disposal before each call.
/// </summary>
sealed class ISelectionMaskBitmapsProxy
    : ObjectRefProxy<ISelectionMaskBitmaps>,
    ISelectionMaskBitmaps
{
    /// <summary>
    /// The wrapped object and the options go to the ObjectRefProxy base, which supplies InnerRef
    /// and the disposal check used below.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISelectionMaskBitmapsProxy(ISelectionMaskBitmaps objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }
    public SelectionRenderParameters RenderParameters
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.RenderParameters;
            return retVal;
        }
    }
    public RectDouble CanvasBounds
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.CanvasBounds;
            return retVal;
        }
    }
    /// <summary>
    /// The count is read from the inner object on each call rather than cached in the proxy, so it
    /// shows the inner object's value at that moment.
    /// </summary>
    public int DashedOutlineMaskCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.DashedOutlineMaskCount;
            return retVal;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap<ColorAlpha8> GetInteriorMask()
    {
        VerifyNotDisposed();
        var retVal = InnerRef.GetInteriorMask();
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap<ColorAlpha8> GetSolidOutlineMask()
    {
        VerifyNotDisposed();
        var retVal = InnerRef.GetSolidOutlineMask();
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap<ColorAlpha8> GetDashedOutlineMask(int index)
    {
        // The index is passed through as given, so any range check belongs to the inner object.
        VerifyNotDisposed();
        var retVal = InnerRef.GetDashedOutlineMask(index);
        return retVal;
    }
}
