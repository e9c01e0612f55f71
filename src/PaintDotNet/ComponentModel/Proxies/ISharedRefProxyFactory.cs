/*
 * Creates an ISharedRefProxy<T> and passes the options through unchanged. The cast throws
 * InvalidCastException if the reference does not implement ISharedRef<T>.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class ISharedRefProxyFactory<T> : ObjectRefProxyFactory
        where T : class, IDisposable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ISharedRefProxy<T>((ISharedRef<T>)objectRef, proxyOptions);
        }
    }
}
