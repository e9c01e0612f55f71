/*
 * Sets a pixel shader on a draw info, using the GUID of the TShader type as the shader ID.
 */
using System;
using PaintDotNet.Windows;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Extensions specific to/related to working with <see cref="IDrawInfo"/>.
    /// </summary>
    internal static partial class DrawInfoExtensions
    {
        internal static void SetPixelShader<TShader>(this IDrawInfo drawInfo, PixelOptions pixelOptions)
            where TShader : unmanaged
        {
            Guid shaderGuid = typeof(TShader).GUID;
            // Converted implicitly from the type's Guid.
            ShaderID shaderID = shaderGuid;

            drawInfo.SetPixelShader(in shaderID, pixelOptions);
        }
    }
}
