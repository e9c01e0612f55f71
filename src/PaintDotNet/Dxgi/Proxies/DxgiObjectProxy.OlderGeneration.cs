/*
 * Wraps an IDxgiObject in a proxy implementing IDxgiObject. Its one member, GetParent, forwards
 * the requested interface type to InnerRef from the ObjectRefProxy base and returns the result
 * unchanged.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    public class DxgiObjectProxy
        : ObjectRefProxy<IDxgiObject>,
          IDxgiObject
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiObjectProxy(IDxgiObject objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent(Type interfaceType)
        {
            return this.InnerRef.GetParent(
                interfaceType);
        }
    }
}
