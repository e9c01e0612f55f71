/*
 * Three Direct2D pixel shaders each read the single input pixel at its own position, with point
 * filtering, and return its channels in a new order. In every shader the input's fourth channel
 * (W) fills both of the last two output channels. Each shader builds its transform by passing
 * itself to PixelShaderTransforms.CreateDefault.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYWWShader : IPixelShader<SwizzleZYWWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYWWShader>.CreateTransform(in SwizzleZYWWShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// With input (0.1, 0.2, 0.3, 0.4), ZYWW returns (0.3, 0.2, 0.4, 0.4), so the third channel
        /// moves into the first.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).ZYWW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYWWShader : IPixelShader<SwizzleWYWWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYWWShader>.CreateTransform(in SwizzleWYWWShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// With the same input, WYWW returns (0.4, 0.2, 0.4, 0.4), which copies W into the first
        /// channel as well.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).WYWW;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXZWWShader : IPixelShader<SwizzleXZWWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZWWShader>.CreateTransform(in SwizzleXZWWShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// With the same input, XZWW returns (0.1, 0.3, 0.4, 0.4), so the third channel moves into
        /// the second.
        /// </summary>
        public Float4 Execute()
            => D2D.GetInput(0).XZWW;
    }
}
