/*
 * Adapts an ISvgAttribute for the proxy system. ISvgAttributeProxyFactory turns a general
 * IObjectRef into an ISvgAttributeProxy, and the proxy forwards each member to the wrapped
 * attribute after calling its own VerifyNotDisposed. Objects the inner attribute returns, such as
 * clones or the owning element, are passed back as they are and are not wrapped here.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ISvgAttributeProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// The explicit cast throws InvalidCastException when objectRef does not implement
        /// ISvgAttribute, so this factory only works for references of that type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ISvgAttributeProxy((ISvgAttribute)objectRef, proxyOptions);
        }
    }

    internal sealed class ISvgAttributeProxy
        : ObjectRefProxy<ISvgAttribute>,
        ISvgAttribute
    {
        /// <summary>
        /// This check runs on the incoming attribute, whereas each member below calls the proxy's
        /// own VerifyNotDisposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgAttributeProxy(ISvgAttribute objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgAttribute Clone()
        {
            VerifyNotDisposed();
            return InnerRef.Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement GetElement()
        {
            VerifyNotDisposed();
            return InnerRef.GetElement();
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// The untyped ICloneable.Clone is routed through the inner object's ICloneable
        /// implementation. A call made through an ICloneable reference therefore reaches that
        /// method and not the typed Clone above.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        object ICloneable.Clone()
        {
            VerifyNotDisposed();
            return ((ICloneable)InnerRef).Clone();
        }
    }
}
