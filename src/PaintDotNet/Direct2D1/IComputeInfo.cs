/*
 * Lets a compute transform set its shader by ID, fill its constant buffer from bytes, and bind
 * resource textures by index.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1ComputeInfo>]
public unsafe interface IComputeInfo
    : IRenderInfo
{
    void SetComputeShader(in ShaderID shaderID);

    void SetComputeShaderConstantBuffer(ReadOnlySpan<byte> buffer);

    void SetResourceTexture(int textureIndex, IResourceTexture resourceTexture);
}
