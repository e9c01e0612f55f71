/*
 * Keeps each pixel's X and Y channels, then writes W into the third channel and Y into the fourth,
 * using the default transform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal static unsafe partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYWYShader
        : IPixelShader<SwizzleXYWYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYWYShader>.CreateTransform(in SwizzleXYWYShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Input (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.4, 0.2).
            return D2D.GetInput(0).XYWY;
        }
    }
}
