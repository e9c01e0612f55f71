/*
 * Builds an ID3D11InputLayoutProxy from a general IObjectRef; the cast throws InvalidCastException
 * for any other object type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11InputLayoutProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11InputLayoutProxy((ID3D11InputLayout)objectRef, proxyOptions);
        }
    }
}
