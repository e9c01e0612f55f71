/*
 * Creates ID3D11DeviceContextProxy objects: CreateProxy casts the incoming reference to
 * ID3D11DeviceContext, which throws InvalidCastException if it is not one, and passes it with the
 * options unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;

#pragma warning disable IDE0060
internal sealed class ID3D11DeviceContextProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11DeviceContextProxy((ID3D11DeviceContext)objectRef, proxyOptions);
    }
}
#pragma warning restore IDE0060
