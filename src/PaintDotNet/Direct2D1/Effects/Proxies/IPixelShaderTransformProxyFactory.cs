/*
 * Creates an IPixelShaderTransformProxy from an IObjectRef; the cast throws InvalidCastException
 * if the object is not an IPixelShaderTransform.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPixelShaderTransformProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        => new IPixelShaderTransformProxy((IPixelShaderTransform)objectRef, proxyOptions);
}
