/*
 * Creates an ID3D11RenderTargetViewProxy from an IObjectRef; the cast throws InvalidCastException
 * when the object is not an ID3D11RenderTargetView.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    internal sealed class ID3D11RenderTargetViewProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ID3D11RenderTargetViewProxy((ID3D11RenderTargetView)objectRef, proxyOptions);
        }
    }
}
