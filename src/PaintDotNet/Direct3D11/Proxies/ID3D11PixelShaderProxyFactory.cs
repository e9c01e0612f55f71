/*
 * Turns an IObjectRef into an ID3D11PixelShaderProxy; the cast throws InvalidCastException when
 * the object is some other type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11PixelShaderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11PixelShaderProxy((ID3D11PixelShader)objectRef, proxyOptions);
        }
    }
}
