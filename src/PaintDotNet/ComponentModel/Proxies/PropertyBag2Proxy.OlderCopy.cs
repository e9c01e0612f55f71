/*
 * Exposes an IPropertyBag2 through a proxy whose Count, indexed name lookup, value lookup and Set
 * all forward to the wrapped bag held as InnerRef. The factory casts its IObjectRef argument to
 * IPropertyBag2, so any other reference type fails with InvalidCastException. Index ranges and the
 * handling of unknown names are left entirely to the inner bag.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class PropertyBag2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new PropertyBag2Proxy((IPropertyBag2)objectRef, proxyOptions);
        }
    }

    public class PropertyBag2Proxy
        : ObjectRefProxy<IPropertyBag2>
        , IPropertyBag2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PropertyBag2Proxy(IPropertyBag2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Count;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetName(int index)
        {
            // The index is passed through unchecked; valid indexes run against the inner bag's
            // Count, and out-of-range behavior is the inner bag's.
            return this.InnerRef.GetName(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public object? GetValue(string name)
        {
            return this.InnerRef.GetValue(name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(string name, object? value)
        {
            this.InnerRef.Set(name, value);
        }
    }
}
