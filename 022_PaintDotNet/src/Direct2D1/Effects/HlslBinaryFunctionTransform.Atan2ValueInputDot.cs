using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The shaders Create names that no built part holds. Atan2ValueInputShader is carried in its
/// source form from HlslBinaryFunctionTransform.DescriptorImpl.cs (left out: a copy of generator
/// output). The Dot shaders stand nowhere: written as the Distance shaders are, which also reduce
/// the two vectors to one float (over all four channels, alpha included) and copy it into every
/// channel.
/// </summary>
partial class HlslBinaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct Atan2ValueInputShader
        : IValue1Shader<Atan2ValueInputShader>
    {
        private readonly Float4 value1;

        static Atan2ValueInputShader IValue1Shader<Atan2ValueInputShader>.Create(Float4 value1)
        {
            return new Atan2ValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<Atan2ValueInputShader>.CreateTransform(in Atan2ValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault<Atan2ValueInputShader>(in shader);
        }

        public Float4 Execute()
        {
            return Hlsl.Atan2(value1, D2D.GetInput(0));
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DotInputInputShader
        : IPixelShader<DotInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<DotInputInputShader>.CreateTransform(in DotInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            return (Float4)Hlsl.Dot(D2D.GetInput(0), D2D.GetInput(1));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct DotInputValueShader
        : IValue2Shader<DotInputValueShader>
    {
        private readonly Float4 value2;

        static DotInputValueShader IValue2Shader<DotInputValueShader>.Create(Float4 value2)
        {
            return new DotInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<DotInputValueShader>.CreateTransform(in DotInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            return (Float4)Hlsl.Dot(D2D.GetInput(0), value2);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct DotValueInputShader
        : IValue1Shader<DotValueInputShader>
    {
        private readonly Float4 value1;

        static DotValueInputShader IValue1Shader<DotValueInputShader>.Create(Float4 value1)
        {
            return new DotValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<DotValueInputShader>.CreateTransform(in DotValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            return (Float4)Hlsl.Dot(value1, D2D.GetInput(0));
        }
    }

    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct DotValueValueShader
        : IValue1Value2Shader<DotValueValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static DotValueValueShader IValue1Value2Shader<DotValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new DotValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<DotValueValueShader>.CreateTransform(in DotValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            return (Float4)Hlsl.Dot(value1, value2);
        }
    }
}
