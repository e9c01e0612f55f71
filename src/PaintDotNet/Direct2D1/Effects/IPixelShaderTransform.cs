/*
 * Draw transform contract for a pixel shader. Constants arrive as raw bytes. Per-input filter and
 * level-of-detail overrides, resource textures and an alternate implementation can be attached.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1.Effects
{
    internal interface IPixelShaderTransform
        : IObjectRef,
          IDrawTransform
    {
        Type ShaderType { get; }

        /// <summary>
        /// The bytes must follow the shader's constant buffer layout, like the explicit-layout
        /// structs generated for ComputeSharp shaders.
        /// </summary>
        void SetConstants(ReadOnlySpan<byte> buffer);
        void SetInputFilterOverride(int inputIndex, TextureFilter filter);
        void SetInputLevelOfDetailCountOverride(int inputIndex, int levelOfDetailCount);
        void RemoveInputLevelOfDetailCountOverride(int inputIndex);
        void SetResourceTexture(int index, IPixelShaderResourceTexture psResourceTexture);
        void SetTransformImplOverride(IPixelShaderTransformImpl transformImplOverride);
    }
}
