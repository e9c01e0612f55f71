/*
 * Proxy and factory for IHlslBinaryTransform, a transform node that carries two HLSL effect
 * parameters. The proxy covers members from three interface layers: the binary transform itself,
 * IConcreteTransform and ITransformNode. Each member checks that the proxy is not disposed, then
 * forwards its arguments to InnerRef in the same order. Nothing is cached in the proxy, so every
 * read of Parameter1 or Parameter2 goes to the wrapped object.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IHlslBinaryTransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // Any reference that is not an IHlslBinaryTransform fails at this cast.
        return new IHlslBinaryTransformProxy((IHlslBinaryTransform)objectRef, proxyOptions);
    }
}

internal sealed class IHlslBinaryTransformProxy
    : ObjectRefProxy<IHlslBinaryTransform>,
    IHlslBinaryTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IHlslBinaryTransformProxy(
        IHlslBinaryTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The constructor verifies the wrapped reference; members called afterwards verify the
        // proxy.
        objectRef.VerifyNotDisposed();
    }

    // IHlslBinaryTransform

    public HlslEffectParameter Parameter1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Parameter1;
        }
    }

    public HlslEffectParameter Parameter2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Parameter2;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetParameters(
        ITransformGraph transformGraph,
        HlslEffectParameter parameter1,
        ITransformNode input1Transform,
        Int32? input1Index,
        Vector4Float value1,
        HlslEffectParameter parameter2,
        ITransformNode input2Transform,
        Int32? input2Index,
        Vector4Float value2)
    {
        this.VerifyNotDisposed();
        // All nine arguments pass through in declared order, and each input group (parameter,
        // transform, nullable index, value) must stay together, or the two inputs would be swapped
        // or mixed.
        this.InnerRef.SetParameters(transformGraph, parameter1, input1Transform, input1Index, value1, parameter2, input2Transform, input2Index, value2);
    }

    // IConcreteTransform

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(Boolean isCached)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetCached(isCached);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetOutputBuffer(
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth)
    {
        this.VerifyNotDisposed();
        // Precision and channel depth go straight to the inner transform; the proxy does no
        // validation of its own.
        this.InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
    }

    // ITransformNode

    public Int32 InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.InputCount;
        }
    }
}
