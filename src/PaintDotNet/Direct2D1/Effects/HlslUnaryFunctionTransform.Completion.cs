using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The members of these shaders that their other declarations leave out, written as the sibling
/// shaders have them: one input read at the output pixel's own position, the intrinsic the name
/// gives applied to each channel, and the default rectangle mapping.
/// </summary>
internal static partial class HlslUnaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct AcosShader
    {
        static IPixelShaderTransformImpl IPixelShader<AcosShader>.CreateTransform(in AcosShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            return Hlsl.Acos(D2D.GetInput(0));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct RadiansShader
    {
        static IPixelShaderTransformImpl IPixelShader<RadiansShader>.CreateTransform(in RadiansShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            return Hlsl.Radians(D2D.GetInput(0));
        }
    }

    internal readonly partial struct DerivativeOfDyHighPrecisionShader
    {
        static IPixelShaderTransformImpl IPixelShader<DerivativeOfDyHighPrecisionShader>.CreateTransform(in DerivativeOfDyHighPrecisionShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct LogShader
    {
        static IPixelShaderTransformImpl IPixelShader<LogShader>.CreateTransform(in LogShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct ModfFractionalPortionShader
        : IPixelShader<ModfFractionalPortionShader>
    {
        static IPixelShaderTransformImpl IPixelShader<ModfFractionalPortionShader>.CreateTransform(in ModfFractionalPortionShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }
}
