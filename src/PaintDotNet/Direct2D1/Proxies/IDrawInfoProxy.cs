/*
 * Wraps an IDrawInfo, the object that takes the pixel shader, constant buffer, resource textures,
 * caching flag, input descriptions, instruction count hint and output buffer settings. Every
 * setter runs the proxy's VerifyNotDisposed check and then passes its arguments unchanged to
 * InnerRef. The proxy checks no index or value itself, so any such validation is left to the
 * wrapped object.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDrawInfoProxy
    : ObjectRefProxy<IDrawInfo>
    , IDrawInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDrawInfoProxy(IDrawInfo objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// shaderID is taken by in reference and handed on the same way. The PixelOptions.None default
    /// applies only when a caller omits options while calling through this class.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPixelShader(in ShaderID shaderID, PixelOptions options = PixelOptions.None)
    {
        VerifyNotDisposed();
        InnerRef.SetPixelShader(shaderID, options);
    }

    /// <summary>
    /// The span still refers to the caller's memory when it reaches InnerRef, because this proxy
    /// makes no copy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPixelShaderConstantBuffer(ReadOnlySpan<byte> buffer)
    {
        VerifyNotDisposed();
        InnerRef.SetPixelShaderConstantBuffer(buffer);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetResourceTexture(int textureIndex, IResourceTexture resourceTexture)
    {
        VerifyNotDisposed();
        InnerRef.SetResourceTexture(textureIndex, resourceTexture);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(bool isCached)
    {
        VerifyNotDisposed();
        InnerRef.SetCached(isCached);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInputDescription(int inputIndex, InputDescription description)
    {
        VerifyNotDisposed();
        InnerRef.SetInputDescription(inputIndex, description);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetInstructionCountHint(int instructionCount)
    {
        VerifyNotDisposed();
        InnerRef.SetInstructionCountHint(instructionCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth)
    {
        VerifyNotDisposed();
        InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
    }

    /// <summary>
    /// Obsolete with error set, so naming this member fails to compile. The body forwards through
    /// an IInternalImpl cast.
    /// </summary>
    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
