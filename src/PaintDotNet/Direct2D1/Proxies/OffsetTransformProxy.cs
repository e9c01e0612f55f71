/*
 * Wraps an IOffsetTransform. The factory casts and constructs the proxy, which passes reads and
 * writes of Offset, plus reads of InputCount, through to InnerRef.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class OffsetTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when objectRef does not implement IOffsetTransform.
            return new OffsetTransformProxy((IOffsetTransform)objectRef, proxyOptions);
        }
    }

    public class OffsetTransformProxy
        : ObjectRefProxy<IOffsetTransform>, IOffsetTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public OffsetTransformProxy(IOffsetTransform objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public Point2Int32 Offset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Offset;
            // The setter writes straight to the inner transform. The proxy stores no copy, so the
            // next get returns the inner object's value.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Offset = value;
        }

        /// <summary>
        /// Read-only; this value comes from the inner object on every access.
        /// </summary>
        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.InputCount;
        }
    }
}
