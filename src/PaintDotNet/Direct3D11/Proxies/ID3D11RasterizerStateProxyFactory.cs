/*
 * Creates an ID3D11RasterizerStateProxy from an IObjectRef; a reference of any other type fails
 * the cast with InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11RasterizerStateProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11RasterizerStateProxy((ID3D11RasterizerState)objectRef, proxyOptions);
        }
    }
}
