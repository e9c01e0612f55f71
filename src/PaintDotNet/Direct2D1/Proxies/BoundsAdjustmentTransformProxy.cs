/*
 * Builds a BoundsAdjustmentTransformProxy from an untyped IObjectRef through its factory. The
 * proxy forwards the output bounds and the input count to the wrapped IBoundsAdjustmentTransform,
 * holding no copy of either.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// The cast throws InvalidCastException when objectRef does not implement
    /// IBoundsAdjustmentTransform.
    /// </summary>
    internal sealed class BoundsAdjustmentTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new BoundsAdjustmentTransformProxy((IBoundsAdjustmentTransform)objectRef, proxyOptions);
        }
    }

    public class BoundsAdjustmentTransformProxy 
        : ObjectRefProxy<IBoundsAdjustmentTransform>,
        IBoundsAdjustmentTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BoundsAdjustmentTransformProxy(
            IBoundsAdjustmentTransform objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The RectInt32 is forwarded in both directions without clamping or normalising, so an
        /// empty or negative size reaches the inner transform exactly as given.
        /// </summary>
        public RectInt32 OutputBounds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.OutputBounds;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.OutputBounds = value;
            }
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.InputCount;
            }
        }
    }
}
