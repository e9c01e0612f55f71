/*
 * Wraps a Direct2D draw-info reference in a proxy whose every method passes straight to the inner
 * IDrawInfo. The factory casts the incoming IObjectRef to IDrawInfo, throwing InvalidCastException
 * on a mismatch, and constructs the proxy with the given options.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DrawInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DrawInfoProxy((IDrawInfo)objectRef, proxyOptions);
        }
    }

    public class DrawInfoProxy
        : ObjectRefProxy<IDrawInfo>,
          IDrawInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawInfoProxy(IDrawInfo objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPixelShader(Guid shaderID, PixelOptions options) => InnerRef.SetPixelShader(shaderID, options);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void SetPixelShaderConstantBuffer(void* pBuffer, int length) => InnerRef.SetPixelShaderConstantBuffer(pBuffer, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCached(bool isCached) => InnerRef.SetCached(isCached);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInputDescription(int inputIndex, InputDescription inputDescription) => InnerRef.SetInputDescription(inputIndex, inputDescription);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInstructionCountHint(int instructionCount) => InnerRef.SetInstructionCountHint(instructionCount);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetOutputBuffer(BufferPrecision bufferPrecision, ChannelDepth channelDepth) => InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
    }
}
