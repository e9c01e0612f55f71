/*
 * Extension methods on unmanaged ComputeSharp D2D1 pixel shader structs that forward to the static
 * D2D1PixelShader API. They also derive a shader ID from the shader's type.
 */
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using System;
using Direct2D1_ShaderID = PaintDotNet.Direct2D1.ShaderID;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static class D2D1PixelShaderExtensions
    {
        /// <summary>
        /// The ID comes from the GUID of TShader, not from the instance, so every value of one
        /// shader type maps to the same ID.
        /// </summary>
        public static Direct2D1_ShaderID GetShaderID<TShader>(this TShader shader)
            where TShader : unmanaged, ID2D1PixelShader
        {
            Guid guid = typeof(TShader).GUID;
            return (Direct2D1_ShaderID)guid;
        }

        public static ReadOnlyMemory<byte> GetConstantBuffer<TShader>(this TShader shader)
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            // `shader` is a by-value parameter, so `ref` points at this method's own copy, not at
            // the caller's variable.
            return D2D1PixelShader.GetConstantBuffer<TShader>(ref shader);
        }

        public static void GetConstantBuffer<TShader>(this TShader shader, Span<byte> buffer)
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            D2D1PixelShader.GetConstantBuffer<TShader>(ref shader, buffer);
        }

        public static int GetConstantBufferSize<TShader>(this TShader shader)
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            // The size depends only on TShader; the `shader` value is unused and serves only to
            // pick the type.
            return D2D1PixelShader.GetConstantBufferSize<TShader>();
        }
    }
}
