/*
 * Wraps drawing state blocks of both Direct2D versions in proxies that forward to the inner
 * object, with one proxy factory per version casting the IObjectRef to the matching interface.
 * DrawingStateBlock1Proxy also satisfies the older IDrawingStateBlock contract, so members whose
 * names clash are implemented twice. Casts on InnerRef choose which inner member runs. Both
 * proxies expose the factory as IDirect2DFactory1 and, through IFactoryProperty, as
 * IDirect2DFactory.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DrawingStateBlockProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DrawingStateBlockProxy((IDrawingStateBlock)objectRef, proxyOptions);
        }
    }

    internal sealed class DrawingStateBlock1ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // A reference implementing only IDrawingStateBlock fails this cast with
            // InvalidCastException.
            return new DrawingStateBlock1Proxy((IDrawingStateBlock1)objectRef, proxyOptions);
        }
    }

    public class DrawingStateBlockProxy
        : ObjectRefProxy<IDrawingStateBlock>,
          IDrawingStateBlock
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawingStateBlockProxy(IDrawingStateBlock objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public DrawingStateDescription Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Description;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Description = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams? GetTextRenderingParams() => InnerRef.GetTextRenderingParams();

        /// <summary>
        /// A null value is passed on as is; the proxy gives it no meaning of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams? value) => InnerRef.SetTextRenderingParams(value);

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }

    public class DrawingStateBlock1Proxy
        : ObjectRefProxy<IDrawingStateBlock1>,
          IDrawingStateBlock1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawingStateBlock1Proxy(IDrawingStateBlock1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public DrawingStateDescription1 Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Description;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.Description = value;
        }

        DrawingStateDescription IDrawingStateBlock.Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDrawingStateBlock)InnerRef).Description;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => ((IDrawingStateBlock)InnerRef).Description = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextRenderingParams? GetTextRenderingParams() => InnerRef.GetTextRenderingParams();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextRenderingParams(ITextRenderingParams? value) => ((IDrawingStateBlock)InnerRef).SetTextRenderingParams(value);

        public IDirect2DFactory1 Factory
        {
            // Returns the inner block's factory already typed as IDirect2DFactory1.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
