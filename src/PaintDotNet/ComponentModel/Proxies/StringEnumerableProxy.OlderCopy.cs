/*
 * Wraps an IStringEnumerable so that its strings can be enumerated through a proxy. The factory
 * casts the IObjectRef argument, throwing InvalidCastException for any other reference type. The
 * resulting proxy forwards both GetEnumerator methods to the wrapped sequence held as InnerRef,
 * adding no filtering or buffering.
 */
using PaintDotNet.Collections;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class StringEnumerableProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new StringEnumerableProxy((IStringEnumerable)objectRef, proxyOptions);
        }
    }

    public class StringEnumerableProxy
        : ObjectRefProxy<IStringEnumerable>
        , IStringEnumerable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public StringEnumerableProxy(IStringEnumerable objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<string> GetEnumerator()
        {
            return this.InnerRef.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Casting to IEnumerable routes to the inner object's non-generic implementation
            // rather than reusing the generic enumerator above.
            return ((IEnumerable)this.InnerRef).GetEnumerator();
        }
    }
}
