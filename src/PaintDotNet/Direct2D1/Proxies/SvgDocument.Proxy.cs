/*
 * Wraps an ISvgDocument so the viewport size, element lookup and root access are forwarded
 * unchanged to the wrapped document through InnerRef. The internal factory casts an untyped
 * reference and builds the proxy with the given options.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class SvgDocumentProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new SvgDocumentProxy((ISvgDocument)objectRef, proxyOptions);
        }
    }

    public class SvgDocumentProxy
        : ObjectRefProxy<ISvgDocument>,
          ISvgDocument
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SvgDocumentProxy(ISvgDocument objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public SizeFloat ViewportSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.ViewportSize;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.ViewportSize = value;
        }

        /// <summary>
        /// The id string and the returned element pass through as is; the element comes back from
        /// the wrapped document without being wrapped in a proxy here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement FindElementByID(string id)
        {
            return InnerRef.FindElementByID(id);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement GetRoot()
        {
            return InnerRef.GetRoot();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetRoot(ISvgElement root)
        {
            InnerRef.SetRoot(root);
        }

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// Casting InnerRef to IFactoryProperty selects that interface's IDirect2DFactory-typed
        /// property, while the public Factory above returns the IDirect2DFactory1-typed one from
        /// the same object.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
