/*
 * Builds an ID3D11MultithreadProxy from an IObjectRef; the cast throws InvalidCastException when
 * the object is not an ID3D11Multithread.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11MultithreadProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11MultithreadProxy((ID3D11Multithread)objectRef, proxyOptions);
        }
    }
}
