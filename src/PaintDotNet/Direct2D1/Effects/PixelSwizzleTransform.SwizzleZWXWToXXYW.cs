/*
 * Defines Direct2D pixel shaders that each read one input pixel at the output position and return
 * its channels rearranged, with W kept as the fourth channel. Point filtering and trivial sampling
 * make each output pixel depend on one input pixel only.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleXXYWShader
        : IPixelShader<SwizzleXXYWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXYWShader>.CreateTransform(in SwizzleXXYWShader shader)
        {
            // Hands the shader to the library's default transform rather than a custom one.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Example: input (0.1, 0.2, 0.3, 1) becomes (0.1, 0.1, 0.2, 1), so Z is dropped.
            return D2D.GetInput(0).XXYW;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleZWXWShader
        : IPixelShader<SwizzleZWXWShader>
    {
        public Float4 Execute()
        {
            // Example: (0.1, 0.2, 0.3, 1) becomes (0.3, 1, 0.1, 1), so W also fills the second
            // channel.
            return D2D.GetInput(0).ZWXW;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleWWXWShader
        : IPixelShader<SwizzleWWXWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWXWShader>.CreateTransform(in SwizzleWWXWShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Example: (0.1, 0.2, 0.3, 1) becomes (1, 1, 0.1, 1), so Y and Z are dropped.
            return D2D.GetInput(0).WWXW;
        }
    }
}
