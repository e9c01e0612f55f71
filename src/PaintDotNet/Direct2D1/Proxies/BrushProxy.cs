/*
 * Supplies a factory that casts an untyped IObjectRef to IBrush and wraps it in a BrushProxy. The
 * proxy forwards opacity, transform and the owning factory to the inner brush. It caches nothing,
 * so a read after a write returns whatever the inner brush reports.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// A non-IBrush object makes the cast throw InvalidCastException; null passes through to the
    /// constructor unchanged.
    /// </summary>
    internal sealed class BrushProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new BrushProxy((IBrush)objectRef, proxyOptions);
        }
    }

    public class BrushProxy 
        : ObjectRefProxy<IBrush>,
        IBrush
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BrushProxy(
            IBrush objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Forwarded without clamping, so a value outside 0 to 1 reaches the inner brush unchanged.
        /// </summary>
        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Opacity;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Opacity = value;
            }
        }

        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Transform;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Transform = value;
            }
        }

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Factory;
            }
        }

        /// <summary>
        /// The cast makes the call bind to the inner brush's own IFactoryProperty.Factory rather
        /// than its public IDirect2DFactory1-typed property.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ((IFactoryProperty)this.InnerRef).Factory;
            }
        }
    }
}
