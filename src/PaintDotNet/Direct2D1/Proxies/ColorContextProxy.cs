/*
 * Wraps an IColorContext so that every member call reaches the same member on InnerRef, which the
 * ObjectRefProxy base supplies. The proxy has no fields of its own, so each read goes to the inner
 * object every time. AggressiveInlining asks the JIT to fold these one-line forwarders into their
 * callers.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class ColorContextProxy
        : ObjectRefProxy<IColorContext>,
        IColorContext
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ColorContextProxy(IColorContext objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <inheritdoc cref="IColorContext.ColorSpace"/>
        public PaintDotNet.Direct2D1.ColorSpace ColorSpace
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.ColorSpace;
            }
        }

        /// <inheritdoc cref="IColorContext.GetProfileBytes"/>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public System.Collections.Generic.IReadOnlyList<byte> GetProfileBytes()
        {
            // The list comes back exactly as the inner object returns it; nothing is copied or
            // wrapped here.
            return InnerRef.GetProfileBytes();
        }

        /// <inheritdoc/>
        public IDirect2DFactory1 Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                return InnerRef.Factory;
            }
        }

        /// <inheritdoc/>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // The cast selects IFactoryProperty's own Factory on the inner object rather than
                // its public IDirect2DFactory1 property, so each view reads from its matching
                // member.
                return ((IFactoryProperty)InnerRef).Factory;
            }
        }
    }
}
