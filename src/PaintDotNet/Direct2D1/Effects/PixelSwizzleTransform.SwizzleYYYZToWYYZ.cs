/*
 * Defines three Direct2D pixel shaders that each read one input pixel at the output pixel's own
 * position and return a reordered copy of its channels. Point filtering keeps channel values
 * unblended. Each shader hands its instance to the library's default transform, so none of them
 * adds its own mapping of input to output regions.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;
internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, filter: D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYYZShader : IPixelShader<SwizzleYYYZShader>
    {
        /// <summary>
        /// The default transform suffices because the output pixel maps one-to-one onto the input
        /// pixel.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYYZShader>.CreateTransform(in SwizzleYYYZShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: input (0.1, 0.2, 0.3, 0.4) gives (0.2, 0.2, 0.2, 0.3).
            return D2D.GetInput(0).YYYZ;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, filter: D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYYZShader : IPixelShader<SwizzleZYYZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYYZShader>.CreateTransform(in SwizzleZYYZShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // The same input gives (0.3, 0.2, 0.2, 0.3).
            return D2D.GetInput(0).ZYYZ;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, filter: D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWYYZShader : IPixelShader<SwizzleWYYZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYYZShader>.CreateTransform(in SwizzleWYYZShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // The same input gives (0.4, 0.2, 0.2, 0.3).
            return D2D.GetInput(0).WYYZ;
        }
    }
}
