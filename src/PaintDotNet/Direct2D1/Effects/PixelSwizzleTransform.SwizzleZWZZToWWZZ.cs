/*
 * Defines two Direct2D pixel shaders that each read one input pixel at the output position, using
 * point filtering and trivial sampling, and return its four channels reordered. Neither shader
 * holds fields or state, and each builds its transform by passing itself to
 * PixelShaderTransforms.CreateDefault.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleZWZZShader : IPixelShader<SwizzleZWZZShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZWZZShader>.CreateTransform(in SwizzleZWZZShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleZWZZShader>(in shader);
            }

            public Float4 Execute()
            {
                // The output is (z, w, z, z) of the input, so an input of (1, 2, 3, 4) yields (3,
                // 4, 3, 3).
                return D2D.GetInput(0).ZWZZ;
            }
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleWWZZShader : IPixelShader<SwizzleWWZZShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWWZZShader>.CreateTransform(in SwizzleWWZZShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleWWZZShader>(in shader);
            }

            public Float4 Execute()
            {
                // The output is (w, w, z, z), so the same input of (1, 2, 3, 4) yields (4, 4, 3,
                // 3).
                return D2D.GetInput(0).WWZZ;
            }
        }
    }
}
