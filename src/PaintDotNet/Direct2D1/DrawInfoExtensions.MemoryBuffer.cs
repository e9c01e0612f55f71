using System;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides <see cref="IDrawInfo"/> extension methods.
/// </summary>
internal static partial class DrawInfoExtensions
{
    /// <summary>
    /// Sets the constant buffer used by a pixel shader.
    /// </summary>
    public static void SetPixelShaderConstantBuffer(this IDrawInfo drawInfo, ReadOnlyMemory<byte> buffer)
    {
        Validate.IsNotNull(drawInfo);
        // Passes only the memory's span; the buffer is read during this call.
        drawInfo.SetPixelShaderConstantBuffer(buffer.Span);
    }
}
