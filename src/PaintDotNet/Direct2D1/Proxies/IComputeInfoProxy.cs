/*
 * Wraps an IComputeInfo in a proxy that passes each compute-setup call (shader, constant buffer,
 * resource textures, input descriptions, output buffer, caching and instruction hint) on to the
 * wrapped object. Each forwarding member first calls VerifyNotDisposed on the proxy and only then
 * calls InnerRef, while the constructor runs that check on the wrapped object instead.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IComputeInfoProxy
    : ObjectRefProxy<IComputeInfo>
    , IComputeInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IComputeInfoProxy(
        IComputeInfo objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped reference once, when the proxy is built; the per-call checks
        // below run on the proxy itself.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetComputeShader(
        in ShaderID shaderID)
    {
        // The proxy check comes before the forwarded call, and every member of this class keeps
        // that order.
        this.VerifyNotDisposed();
        this.InnerRef.SetComputeShader(in shaderID);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetComputeShaderConstantBuffer(
        ReadOnlySpan<byte> buffer)
    {
        this.VerifyNotDisposed();
        // The span is handed on as it arrives; this method makes no copy of it.
        this.InnerRef.SetComputeShaderConstantBuffer(buffer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetResourceTexture(
        int textureIndex,
        IResourceTexture resourceTexture)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetResourceTexture(textureIndex, resourceTexture);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(
        bool isCached)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetCached(isCached);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInputDescription(
        int inputIndex,
        InputDescription description)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetInputDescription(inputIndex, description);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInstructionCountHint(
        int instructionCount)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetInstructionCountHint(instructionCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetOutputBuffer(
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
    }

    /// <summary>
    /// Passing true to Obsolete makes any direct reference to this member a compile error, but the
    /// interface slot is still filled and forwards after the same check.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// This explicit interface implementation sends calls made through IComputeInfo to the public
    /// method above, so they get the same check and forwarding.
    /// </summary>
    void IComputeInfo.SetComputeShader(
        in ShaderID shaderID)
    {
        this.SetComputeShader(in shaderID);
    }
}
