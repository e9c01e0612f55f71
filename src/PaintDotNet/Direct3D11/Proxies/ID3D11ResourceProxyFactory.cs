/*
 * Builds an ID3D11ResourceProxy from an IObjectRef; the cast throws InvalidCastException for any
 * other object type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11ResourceProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11ResourceProxy((ID3D11Resource)objectRef, proxyOptions);
        }
    }
}
