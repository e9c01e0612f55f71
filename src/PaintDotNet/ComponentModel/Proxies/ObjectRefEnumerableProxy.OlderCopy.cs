/*
 * Hands out an IObjectRefEnumerable behind a proxy. The factory casts the IObjectRef it receives,
 * so any other type throws InvalidCastException. Both enumerator methods delegate to the wrapped
 * sequence held as InnerRef, so enumeration yields exactly what the inner object yields.
 */
using PaintDotNet.Collections;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class ObjectRefEnumerableProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ObjectRefEnumerableProxy((IObjectRefEnumerable)objectRef, proxyOptions);
        }
    }

    public class ObjectRefEnumerableProxy
        : ObjectRefProxy<IObjectRefEnumerable>
        , IObjectRefEnumerable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ObjectRefEnumerableProxy(IObjectRefEnumerable objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEnumerator<IObjectRef> GetEnumerator()
        {
            return this.InnerRef.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The IEnumerable cast makes the call reach the inner object's own non-generic
            // enumerator rather than reusing the generic one above.
            return ((IEnumerable)this.InnerRef).GetEnumerator();
        }
    }
}
