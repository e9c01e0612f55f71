using System;

namespace PaintDotNet.Direct2D1
{
    internal static partial class DrawInfoExtensions
    {
        /// <summary>
        /// The constant buffer as a pointer and its size in bytes, which the struct and span forms
        /// pass; IDrawInfo takes the bytes as a span.
        /// </summary>
        public static unsafe void SetPixelShaderConstantBuffer(this IDrawInfo drawInfo, void* pBuffer, int bufferSize)
        {
            drawInfo.SetPixelShaderConstantBuffer(new ReadOnlySpan<byte>(pBuffer, bufferSize));
        }
    }
}
