/*
 * Adapts a linear gradient brush to the proxy scheme. LinearGradientBrushProxyFactory turns a
 * general IObjectRef into a typed LinearGradientBrushProxy. That proxy forwards each property get
 * and set to InnerRef and caches nothing, so every read goes to the inner brush.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class LinearGradientBrushProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // ILinearGradientBrush. A null objectRef passes the cast as null and reaches the base
            // constructor unchanged.
            return new LinearGradientBrushProxy((ILinearGradientBrush)objectRef, proxyOptions);
        }
    }

    public class LinearGradientBrushProxy
        : ObjectRefProxy<ILinearGradientBrush>, ILinearGradientBrush
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public LinearGradientBrushProxy(ILinearGradientBrush objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public Point2Float EndPoint
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.EndPoint;
            // Setters write straight through to the inner brush, so a later get of StartPoint or
            // EndPoint reads back whatever the inner brush now holds.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.EndPoint = value;
        }

        public Point2Float StartPoint
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.StartPoint;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.StartPoint = value;
        }

        /// <summary>
        /// Read-only here; the collection is handed out as the inner brush returns it.
        /// </summary>
        public IGradientStopCollection GradientStopCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.GradientStopCollection;
        }

        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Opacity;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Opacity = value;
        }

        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Transform;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Transform = value;
        }

        public IDirect2DFactory1 Factory
        {
            // The inner Factory value is cast down to IDirect2DFactory1. If the inner brush
            // returns a factory that is not an IDirect2DFactory1, this getter throws
            // InvalidCastException.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDirect2DFactory1)InnerRef.Factory;
        }

        IDirect2DFactory IFactoryProperty.Factory
        {
            // Returns the inner value without the downcast, so callers that go through
            // IFactoryProperty never hit that cast.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }
    }
}
