/*
 * Builds an ID3D11ShaderResourceViewProxy from an IObjectRef; the cast throws InvalidCastException
 * when the object is not an ID3D11ShaderResourceView.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11ShaderResourceViewProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11ShaderResourceViewProxy((ID3D11ShaderResourceView)objectRef, proxyOptions);
        }
    }
}
