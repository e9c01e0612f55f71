/*
 * Fills a pixel shader's constant buffer into a pooled native byte list sized to the shader's
 * reported buffer size, then passes those bytes to the draw info.
 */
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Direct2D1
{
    internal static partial class DrawInfoExtensions
    {
        internal static void SetPixelShaderConstantBuffer<TShader>(
            this IDrawInfo drawInfo,
            in TShader shader)
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            int constantBufferSize = shader.GetConstantBufferSize();

            using PooledNativeList<byte> nativeList = PooledNativeList<byte>.Get();
            // Setting Count sizes the list to exactly the bytes GetConstantBuffer writes.
            nativeList.Count = constantBufferSize;
            var span = nativeList.AcquireSpan();

            try
            {
                shader.GetConstantBuffer(span);
                drawInfo.SetPixelShaderConstantBuffer(span);
            }
            finally
            {
                // The acquired span is released even if filling or setting the buffer throws; the
                // list itself goes back to the pool through the using declaration.
                span.Dispose();
            }
        }
    }
}
