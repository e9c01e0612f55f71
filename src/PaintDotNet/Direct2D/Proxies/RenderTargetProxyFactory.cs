// This file is MACHINE GENERATED! Do not edit.
#nullable enable
namespace PaintDotNet.Direct2D.Proxies;

using PaintDotNet;
using PaintDotNet.ComponentModel;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a proxy factory for PaintDotNet.Direct2D.IRenderTarget objects.
/// </summary>
[GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
internal sealed class RenderTargetProxyFactory
    : ObjectRefProxyFactory
{
    /// <inheritdoc />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public sealed override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new RenderTargetProxy((IRenderTarget)objectRef, proxyOptions);
    }
}
