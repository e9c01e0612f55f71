/*
 * Wraps a transformed image source and forwards its properties, its source image and its factory
 * to the wrapped instance. The factory class builds the wrapper by casting a generic object
 * reference to ITransformedImageSource.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class TransformedImageSourceProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => 
            new TransformedImageSourceProxy((ITransformedImageSource)objectRef, proxyOptions);
    }

    public class TransformedImageSourceProxy 
        : ObjectRefProxy<ITransformedImageSource>,
          ITransformedImageSource
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TransformedImageSourceProxy(ITransformedImageSource objectRef, ObjectRefProxyOptions proxyOptions) 
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Read from the inner object on each access; the proxy caches nothing.
        /// </summary>
        public TransformedImageSourceProperties Properties
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.InnerRef.Properties;
        }

        public IImageSource Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.InnerRef.Source;
        }
        /// <summary>
        /// This public getter gives the IDirect2DFactory1 form. The explicit IFactoryProperty
        /// getter below returns IDirect2DFactory, so each interface's Factory member is satisfied.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.InnerRef.Factory;
        }

        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)this.InnerRef).Factory;
        }
    }
}
