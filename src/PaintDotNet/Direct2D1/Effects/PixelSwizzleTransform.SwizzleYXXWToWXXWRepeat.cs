/*
 * Three single-input Direct2D pixel shaders that reorder each pixel's color channels. Each reads
 * input 0 at the current position with point filtering and returns a Float4 built from its
 * components. The second and third get their transform from PixelShaderTransforms.CreateDefault.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Imaging;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleYXXWShader : IPixelShader<SwizzleYXXWShader>
    {
        /// <summary>
        /// Output is (Y, X, X, W), so (0.1, 0.2, 0.3, 1) becomes (0.2, 0.1, 0.1, 1).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).YXXW;
    }
    
    [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleZXXWShader : IPixelShader<SwizzleZXXWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXXWShader>.CreateTransform(in SwizzleZXXWShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Gives (0.1, 0.2, 0.3, 1) → (0.3, 0.1, 0.1, 1).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).ZXXW;
    }
    
    [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleWXXWShader : IPixelShader<SwizzleWXXWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXXWShader>.CreateTransform(in SwizzleWXXWShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// W fills both the first and last channels: (0.1, 0.2, 0.3, 0.5) → (0.5, 0.1, 0.1, 0.5).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).WXXW;
    }
}
