/*
 * Defines pixel shaders for the binary-function transform. One fills every pixel with the
 * per-channel Fmod of two stored constants. One applies Ldexp to two input images sampled at the
 * same point. One applies Ldexp to an input image, using a stored constant as the exponent.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FmodValueValueShader
        : IValue1Value2Shader<FmodValueValueShader>
    {
        /// <summary>
        /// With no inputs, every pixel gets the same value, built only from these two constants.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;

        static FmodValueValueShader IValue1Value2Shader<FmodValueValueShader>.Create(Float4 value1, Float4 value2)
            => new FmodValueValueShader(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<FmodValueValueShader>.CreateTransform(in FmodValueValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Fmod keeps the sign of value1, so Fmod(-5.5, 2) gives -1.5 in that channel.
        /// </summary>
        public Float4 Execute()
            => Hlsl.Fmod(value1, value2);
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct LdexpInputInputShader
        : IPixelShader<LdexpInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<LdexpInputInputShader>.CreateTransform(in LdexpInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Each channel of input 0 is multiplied by two raised to the matching channel of input 1,
        /// so 0.75 with 3 gives 6.
        /// </summary>
        public Float4 Execute()
            => Hlsl.Ldexp(D2D.GetInput(0), D2D.GetInput(1));
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LdexpInputValueShader
        : IValue2Shader<LdexpInputValueShader>
    {
        private readonly Float4 value2;

        static LdexpInputValueShader IValue2Shader<LdexpInputValueShader>.Create(Float4 value2)
            => new LdexpInputValueShader(value2);

        static IPixelShaderTransformImpl IPixelShader<LdexpInputValueShader>.CreateTransform(in LdexpInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Every channel of the input pixel is scaled by two raised to the matching channel of
        /// value2.
        /// </summary>
        public Float4 Execute()
            => Hlsl.Ldexp(D2D.GetInput(0), value2);
    }
}
