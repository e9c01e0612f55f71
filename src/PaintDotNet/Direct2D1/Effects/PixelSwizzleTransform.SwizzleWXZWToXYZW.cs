/*
 * Defines two single-input Direct2D pixel shaders, built with ComputeSharp, that reorder the
 * channels of each pixel. Point filtering and trivial sampling make each output pixel read only
 * the matching input pixel. Both shaders pass transform creation to the default pixel-shader
 * transform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleWXZWShader : IPixelShader<SwizzleWXZWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXZWShader>.CreateTransform(in SwizzleWXZWShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Output x takes the input's w, y takes x, z keeps z and w keeps w, so input (1, 2, 3,
            // 4) yields (4, 1, 3, 4).
            return D2D.GetInput(0).WXZW;
        }
    }

    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleXYZWShader : IPixelShader<SwizzleXYZWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYZWShader>.CreateTransform(in SwizzleXYZWShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Identity order, so input (1, 2, 3, 4) comes out unchanged.
            return D2D.GetInput(0).XYZW;
        }
    }
}
