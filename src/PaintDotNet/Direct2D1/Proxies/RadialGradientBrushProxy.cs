/*
 * Lets a radial gradient brush be wrapped in a proxy that still presents the IRadialGradientBrush
 * interface. The factory turns a general IObjectRef into a RadialGradientBrushProxy. The proxy
 * forwards each property get and set to the wrapped brush through InnerRef and keeps no copy of
 * any value. Only the Factory property does work of its own, by narrowing the factory's type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class RadialGradientBrushProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException when objectRef is some other kind of
            // object, so this factory must only be given radial gradient brushes.
            return new RadialGradientBrushProxy((IRadialGradientBrush)objectRef, proxyOptions);
        }
    }

    public class RadialGradientBrushProxy
        : ObjectRefProxy<IRadialGradientBrush>
        , IRadialGradientBrush
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RadialGradientBrushProxy(IRadialGradientBrush objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Setters store nothing in the proxy; the value goes to InnerRef, so a later get returns
        /// whatever the wrapped brush reports.
        /// </summary>
        public Point2Float Center
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Center;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.Center = value;
            }
        }

        public Point2Float GradientOriginOffset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.GradientOriginOffset;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.GradientOriginOffset = value;
            }
        }

        public float RadiusX
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.RadiusX;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.RadiusX = value;
            }
        }

        public float RadiusY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.RadiusY;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.RadiusY = value;
            }
        }

        /// <summary>
        /// There is no setter, so the stop collection cannot be replaced through this proxy.
        /// </summary>
        public IGradientStopCollection GradientStopCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.GradientStopCollection;
            }
        }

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

        /// <summary>
        /// Casts the wrapped brush's IDirect2DFactory to IDirect2DFactory1. If the factory does not
        /// implement that interface, the cast throws InvalidCastException rather than returning
        /// null.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return (IDirect2DFactory1)this.InnerRef.Factory;
            }
        }

        /// <summary>
        /// The explicit IFactoryProperty implementation returns the same factory without the cast,
        /// so callers that only need IDirect2DFactory skip the narrowing.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Factory;
            }
        }
    }
}
