/*
 * Wraps an ISolidColorBrush in a proxy that implements the same interface and passes each property
 * read or write straight through to the wrapped object via InnerRef. The internal factory is the
 * entry point: it receives an untyped object reference, casts it, and builds the proxy with the
 * given options.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class SolidColorBrushProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast in the body throws InvalidCastException when objectRef does not implement
        /// ISolidColorBrush, so this factory must only be handed references of that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new SolidColorBrushProxy((ISolidColorBrush)objectRef, proxyOptions);
        }
    }

    public class SolidColorBrushProxy
        : ObjectRefProxy<ISolidColorBrush>,
          ISolidColorBrush
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SolidColorBrushProxy(ISolidColorBrush objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public ColorRgba128Float Color
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Color;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Color = value;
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

        /// <summary>
        /// The cast means a brush whose factory is only an IDirect2DFactory throws
        /// InvalidCastException here; the explicit IFactoryProperty.Factory below returns the same
        /// object without the cast.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDirect2DFactory1)InnerRef.Factory;
        }

        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }
    }
}
