/*
 * Gives a proxy a typed view of the reference it wraps. The getter reinterprets the base's untyped
 * inner reference as TInnerRef without a runtime check, and that is only sound because
 * OnInnerRefSet refuses any inner reference of another type before the base stores it.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel
{
    [Serializable]
    public abstract class ObjectRefProxy<TInnerRef> : ObjectRefProxy
        where TInnerRef : class, IObjectRef
    {
        public new TInnerRef InnerRef
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Unsafe.As<TInnerRef>(base.InnerRef);
        }

        /// <summary>
        /// The inner reference as the generated forwarders of the older proxies name it.
        /// </summary>
        protected TInnerRef innerRefT => this.InnerRef;

        protected ObjectRefProxy(TInnerRef objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        protected sealed override void OnInnerRefSet(IObjectRef innerRef)
        {
            // A null inner reference passes. A non-null reference that is not a TInnerRef throws
            // before it can reach the base.
            if (innerRef is not null and not TInnerRef)
            {
                throw new InvalidCastException();
            }

            base.OnInnerRefSet(innerRef);
        }
    }
}
