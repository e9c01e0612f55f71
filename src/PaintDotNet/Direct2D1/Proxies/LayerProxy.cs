/*
 * Wraps an ILayer in a proxy whose members each forward one call to InnerRef, the inner object
 * exposed by the base class. The proxy keeps no state of its own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class LayerProxy
        : ObjectRefProxy<ILayer>, ILayer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public LayerProxy(ILayer objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Size;
        }

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// Casting InnerRef to IFactoryProperty reaches that interface's Factory member, which is
        /// typed IDirect2DFactory rather than the IDirect2DFactory1 returned by Factory above.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
