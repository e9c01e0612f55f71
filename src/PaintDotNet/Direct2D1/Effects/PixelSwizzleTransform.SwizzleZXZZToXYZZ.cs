/*
 * Direct2D pixel shaders that each rearrange the four channels of one input pixel into a new
 * output pixel. Each shader reads only the input pixel at the output's own position, using point
 * filtering, so no neighbouring pixels are blended in. Each shader hands transform creation to the
 * shared default factory.
 */
#pragma warning disable IDE0060 // Remove unused parameter

using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct SwizzleWXZZShader
        : IPixelShader<SwizzleWXZZShader>
    {
        public Float4 Execute()
        {
            // The output is the input's (w, x, z, z), so an input of (0.1, 0.2, 0.3, 0.4) yields
            // (0.4, 0.1, 0.3, 0.3).
            return D2D.GetInput(0).WXZZ;
        }

        static IPixelShaderTransformImpl IPixelShader<SwizzleWXZZShader>.CreateTransform(in SwizzleWXZZShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }
    }

    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct SwizzleXYZZShader
        : IPixelShader<SwizzleXYZZShader>
    {
        public Float4 Execute()
        {
            // Only the fourth channel changes, taking z, so (0.1, 0.2, 0.3, 0.4) becomes (0.1,
            // 0.2, 0.3, 0.3).
            return D2D.GetInput(0).XYZZ;
        }

        static IPixelShaderTransformImpl IPixelShader<SwizzleXYZZShader>.CreateTransform(in SwizzleXYZZShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }
    }

    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct SwizzleZXZZShader
        : IPixelShader<SwizzleZXZZShader>
    {
        public Float4 Execute()
        {
            // An input of (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.3, 0.3).
            return D2D.GetInput(0).ZXZZ;
        }

        static IPixelShaderTransformImpl IPixelShader<SwizzleZXZZShader>.CreateTransform(in SwizzleZXZZShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }
    }
}
