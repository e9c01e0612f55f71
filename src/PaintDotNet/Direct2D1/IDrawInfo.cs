/*
 * Declares what a draw transform sets for rendering: a pixel shader by ID with options, the bytes
 * of its constant buffer, and resource textures by index.
 */
using System;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1DrawInfo>]
public unsafe interface IDrawInfo
    : IRenderInfo
{
    void SetPixelShader(in ShaderID shaderID, PixelOptions options = PixelOptions.None);
    void SetPixelShaderConstantBuffer(ReadOnlySpan<byte> buffer);
    void SetResourceTexture(int textureIndex, IResourceTexture resourceTexture);
}
