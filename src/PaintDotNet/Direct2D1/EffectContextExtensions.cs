/*
 * LoadPixelShader overloads that hand a whole byte list, or a Shader's ID and Buffer, to the
 * effect context's offset-and-count overload, using offset 0 and the list's Count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1;

internal static class EffectContextExtensions
{
    public static void LoadPixelShader(this IEffectContext effectContext, Guid shaderID, IReadOnlyList<byte> shaderBuffer)
    {
        effectContext.LoadPixelShader(shaderID, shaderBuffer, 0, shaderBuffer.Count);
    }

    public static void LoadPixelShader(this IEffectContext effectContext, Shader shader)
    {
        LoadPixelShader(effectContext, shader.ID, shader.Buffer);
    }
}
