/*
 * Wraps an IHlslTernaryTransform in a proxy that implements the same interface. Each property and
 * method first runs VerifyNotDisposed on the proxy and then reads from or forwards to InnerRef,
 * the wrapped object held by the base ObjectRefProxy. No state is kept here beyond what the base
 * class holds. No argument is changed or checked on the way through, so every rule on the values
 * belongs to the wrapped transform.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IHlslTernaryTransformProxy
    : ObjectRefProxy<IHlslTernaryTransform>,
        IHlslTernaryTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IHlslTernaryTransformProxy(IHlslTernaryTransform objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor has already stored objectRef when this runs, so the wrapped object
        // is checked once when the proxy is built, while each member body checks the proxy itself.
        objectRef.VerifyNotDisposed();
    }

    public HlslEffectParameter Parameter1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Parameter1;
        }
    }

    public HlslEffectParameter Parameter2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Parameter2;
        }
    }

    public HlslEffectParameter Parameter3
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Parameter3;
        }
    }

    /// <summary>
    /// Forwards all thirteen arguments unchanged and in the same order. They are grouped per input
    /// as parameter, transform node, optional index and value, and a null index reaches InnerRef as
    /// null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetParameters(
        ITransformGraph transformGraph,
        HlslEffectParameter parameter1,
        ITransformNode input1Transform,
        int? input1Index,
        Vector4Float value1,
        HlslEffectParameter parameter2,
        ITransformNode input2Transform,
        int? input2Index,
        Vector4Float value2,
        HlslEffectParameter parameter3,
        ITransformNode input3Transform,
        int? input3Index,
        Vector4Float value3)
    {
        this.VerifyNotDisposed();
        InnerRef.SetParameters(
            transformGraph,
            parameter1, input1Transform, input1Index, value1,
            parameter2, input2Transform, input2Index, value2,
            parameter3, input3Transform, input3Index, value3);
    }

    /// <summary>
    /// Only the disposal check is added; the flag goes to the wrapped transform as given.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(bool isCached)
    {
        this.VerifyNotDisposed();
        InnerRef.SetCached(isCached);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth)
    {
        this.VerifyNotDisposed();
        InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
    }

    public int InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.InputCount;
        }
    }
}
