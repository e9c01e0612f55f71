using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;

namespace PaintDotNet.Direct2D1
{
    internal static partial class DrawInfoExtensions
    {
        /// <summary>
        /// Selects the shader by the GUID of its type, with the pixel options its attributes
        /// declare (D2D1PixelOptions and PixelOptions both carry D2D1_PIXEL_OPTIONS' values).
        /// </summary>
        internal static void SetPixelShader<TShader>(this IDrawInfo drawInfo)
            where TShader : unmanaged, ID2D1PixelShader, ID2D1PixelShaderDescriptor<TShader>
        {
            drawInfo.SetPixelShader<TShader>((PixelOptions)(int)TShader.PixelOptions);
        }
    }
}
