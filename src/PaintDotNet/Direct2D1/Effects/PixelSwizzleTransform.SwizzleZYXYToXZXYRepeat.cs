/*
 * Rearranges the four channels of each pixel with three single-input Direct2D pixel shaders, each
 * returning a fixed swizzle of its input. Point filtering and trivial sampling mean each output
 * pixel reads only the input pixel at its own position, so neighbours never blend in.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;
using PaintDotNet.Rendering.ComputeShader;
using static ComputeSharp.D2D1.D2D1PixelOptions;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(TrivialSampling)]
    [D2DInputSimple(0)]
    [AutoConstructor]
    internal readonly partial struct SwizzleZYXYShader
        : IPixelShader<SwizzleZYXYShader>
    {
        /// <summary>
        /// Input (1,2,3,4) yields (3,2,1,2): the input w is dropped and y fills two channels.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).ZYXY;
    }

    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(TrivialSampling)]
    [D2DInputSimple(0)]
    [AutoConstructor]
    internal readonly partial struct SwizzleWYXYShader
        : IPixelShader<SwizzleWYXYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYXYShader>.CreateTransform(in SwizzleWYXYShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Input (1,2,3,4) yields (4,2,1,2), placing the input w in the first channel.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).WYXY;
    }

    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(TrivialSampling)]
    [D2DInputSimple(0)]
    [AutoConstructor]
    internal readonly partial struct SwizzleXZXYShader
        : IPixelShader<SwizzleXZXYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZXYShader>.CreateTransform(in SwizzleXZXYShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Input (1,2,3,4) yields (1,3,1,2), repeating x in the first and third channels.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).XZXY;
    }
}
