/*
 * Creates an ID3D11SamplerStateProxy from an IObjectRef; a reference of any other type fails the
 * cast with InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11SamplerStateProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11SamplerStateProxy((ID3D11SamplerState)objectRef, proxyOptions);
        }
    }
}
