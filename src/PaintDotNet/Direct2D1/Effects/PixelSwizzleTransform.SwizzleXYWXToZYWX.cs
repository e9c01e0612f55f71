/*
 * Defines Direct2D pixel shaders that each read one input pixel at the same position, with point
 * filtering and trivial sampling, and return its four channels in a new order. Each shader's
 * CreateTransform hands the shader to the default pixel-shader transform factory.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Effects;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleXYWXShader
            : IPixelShader<SwizzleXYWXShader>
        {
        }

        [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleYYWXShader
            : IPixelShader<SwizzleYYWXShader>
        {
            /// <summary>
            /// Builds this shader's transform through the default factory.
            /// </summary>
            public static IPixelShaderTransformImpl CreateTransform(in SwizzleYYWXShader shader) =>
                PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Output is (y, y, w, x); for example, input (0.1, 0.2, 0.3, 0.4) gives (0.2, 0.2,
                // 0.4, 0.1), so the first channel is lost.
                return D2D.GetInput(0).YYWX;
            }
        }

        [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleZYWXShader
            : IPixelShader<SwizzleZYWXShader>
        {
            public static IPixelShaderTransformImpl CreateTransform(in SwizzleZYWXShader shader) =>
                PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Output is (z, y, w, x); for example, input (0.1, 0.2, 0.3, 0.4) gives (0.3, 0.2,
                // 0.4, 0.1).
                return D2D.GetInput(0).ZYWX;
            }
        }
    }
}
