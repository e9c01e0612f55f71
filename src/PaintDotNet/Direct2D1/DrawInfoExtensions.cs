/*
 * Overloads that give a draw info a shader by its ID and a pixel shader constant buffer, taken
 * from either an unmanaged value or a byte span.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    internal static partial class DrawInfoExtensions
    {
        public static void SetPixelShader(this IDrawInfo drawInfo, Shader shader, PixelOptions options)
        {
            drawInfo.SetPixelShader(shader.ID, options);
        }

        public static unsafe void SetPixelShaderConstantBuffer<T>(this IDrawInfo drawInfo, T buffer) 
            where T : unmanaged
        {
            // The buffer parameter is a local copy, so its address stays valid for this call; the
            // size is sizeof(T), for example 16 for four floats.
            drawInfo.SetPixelShaderConstantBuffer(&buffer, sizeof(T));
        }

        public static unsafe void SetPixelShaderConstantBuffer(
            this IDrawInfo drawInfo, 
            ReadOnlySpan<byte> buffer)
        {
#pragma warning disable CS9123 // The '&' operator should not be used on parameters or local variables in async methods.
            fixed (byte* pBuffer = &buffer.GetPinnableReference())
            {
                drawInfo.SetPixelShaderConstantBuffer(pBuffer, buffer.Length);
            }
#pragma warning restore CS9123 // The '&' operator should not be used on parameters or local variables in async methods.
        }
    }
}
