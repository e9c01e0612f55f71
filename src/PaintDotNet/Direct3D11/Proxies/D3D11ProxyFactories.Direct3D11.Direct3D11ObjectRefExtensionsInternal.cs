/*
 * Each factory turns a general IObjectRef into a typed proxy: CreateProxy casts the reference to
 * the factory's Direct3D 11 interface and passes it, with the options, to the matching proxy
 * constructor, which then checks that the reference is not disposed. A reference of the wrong
 * interface throws InvalidCastException at the cast, so no proxy is created.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11BlendStateProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11BlendStateProxy((ID3D11BlendState)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11BufferProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11BufferProxy((ID3D11Buffer)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11ComputeShaderProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11ComputeShaderProxy((ID3D11ComputeShader)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11DebugProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11DebugProxy((ID3D11Debug)objectRef, proxyOptions);
    }
}
