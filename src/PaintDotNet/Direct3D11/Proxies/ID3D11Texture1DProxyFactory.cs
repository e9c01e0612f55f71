/*
 * Builds an ID3D11Texture1DProxy from an IObjectRef; a reference of any other type fails the cast
 * with InvalidCastException before any proxy is made.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11Texture1DProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11Texture1DProxy((ID3D11Texture1D)objectRef, proxyOptions);
        }
    }
}
