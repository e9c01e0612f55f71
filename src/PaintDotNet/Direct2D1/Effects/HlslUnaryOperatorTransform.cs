/*
 * Builds Direct2D transform nodes that apply one per-pixel unary operation to a single input
 * image, treating each pixel's four float channels either as numbers or as raw 32-bit int or uint
 * bit patterns. Create maps an HlslUnaryOperator value to a PixelShaderTransform over one of the
 * nested shader structs, and each struct's CreateTransform hands itself to
 * PixelShaderTransforms.CreateDefault. Each Execute reads input 0 at the current pixel, works on
 * each component separately, and returns a Float4. Where the result is an integer, AsFloat stores
 * its bits unchanged in the float channel, so a later stage must read it back with AsInt or AsUInt
 * rather than as a float value.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Static factory together with the nine shader structs it chooses between.
/// </summary>
internal static class HlslUnaryOperatorTransform
{
    /// <summary>
    /// Returns a new transform node on every call, passing effectContext to its constructor; the
    /// operator alone decides which shader type the node runs.
    /// </summary>
    public static ITransformNode Create(IDeviceEffectContext effectContext, HlslUnaryOperator Operator)
    {
        // Each listed enum value maps to exactly one shader type; any other value, such as an
        // integer cast to HlslUnaryOperator that names no member, reaches default and throws.
        switch (Operator)
        {
            case HlslUnaryOperator.Negate:
                return new PixelShaderTransform<NegateShader>(effectContext);

            case HlslUnaryOperator.NegateAsInt:
                return new PixelShaderTransform<NegateAsIntShader>(effectContext);

            case HlslUnaryOperator.BitwiseNot:
                return new PixelShaderTransform<BitwiseNotShader>(effectContext);

            case HlslUnaryOperator.CastFloatToInt:
                return new PixelShaderTransform<CastFloatToIntShader>(effectContext);

            case HlslUnaryOperator.CastFloatToUInt:
                return new PixelShaderTransform<CastFloatToUIntShader>(effectContext);

            case HlslUnaryOperator.CastIntToFloat:
                return new PixelShaderTransform<CastIntToFloatShader>(effectContext);

            case HlslUnaryOperator.CastIntToUInt:
                return new PixelShaderTransform<CastIntToUIntShader>(effectContext);

            case HlslUnaryOperator.CastUIntToFloat:
                return new PixelShaderTransform<CastUIntToFloatShader>(effectContext);

            case HlslUnaryOperator.CastUIntToInt:
                return new PixelShaderTransform<CastUIntToIntShader>(effectContext);

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(Operator);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct NegateShader
        : IPixelShader<NegateShader>
    {
        /// <summary>
        /// Like each shader below, this passes the struct by readonly reference to
        /// PixelShaderTransforms.CreateDefault. Input 0 is sampled with MinMagMipPoint filtering,
        /// which keeps neighbouring texels from being interpolated; blending two raw integer bit
        /// patterns as floats would give meaningless values.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<NegateShader>.CreateTransform(in NegateShader shader)
        {
            return PixelShaderTransforms.CreateDefault<NegateShader>(in shader);
        }

        /// <summary>
        /// Plain float negation of all four channels, alpha included; for example (0.5, -1, 0, 1)
        /// becomes (-0.5, 1, -0, -1).
        /// </summary>
        public Float4 Execute()
        {
            return -D2D.GetInput(0);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct NegateAsIntShader
        : IPixelShader<NegateAsIntShader>
    {
        static IPixelShaderTransformImpl IPixelShader<NegateAsIntShader>.CreateTransform(in NegateAsIntShader shader)
        {
            return PixelShaderTransforms.CreateDefault<NegateAsIntShader>(in shader);
        }

        public Float4 Execute()
        {
            // Reads each channel's bits as a signed int, negates it in two's complement and stores
            // the bits back, so bits holding 5 come out holding -5, while int.MinValue negates to
            // itself.
            return Hlsl.AsFloat(-Hlsl.AsInt(D2D.GetInput(0)));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct BitwiseNotShader
        : IPixelShader<BitwiseNotShader>
    {
        static IPixelShaderTransformImpl IPixelShader<BitwiseNotShader>.CreateTransform(in BitwiseNotShader shader)
        {
            return PixelShaderTransforms.CreateDefault<BitwiseNotShader>(in shader);
        }

        public Float4 Execute()
        {
            // Reads each channel's bits as a uint and flips every bit; for example 0x00000000
            // becomes 0xFFFFFFFF and 0x0000FFFF becomes 0xFFFF0000.
            return Hlsl.AsFloat(~Hlsl.AsUInt(D2D.GetInput(0)));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CastFloatToIntShader
        : IPixelShader<CastFloatToIntShader>
    {
        static IPixelShaderTransformImpl IPixelShader<CastFloatToIntShader>.CreateTransform(in CastFloatToIntShader shader)
        {
            return PixelShaderTransforms.CreateDefault<CastFloatToIntShader>(in shader);
        }

        public Float4 Execute()
        {
            // Converts each float value to an int, truncating toward zero (2.7 gives 2, -2.7 gives
            // -2), and keeps the int's bits in the output channel.
            return Hlsl.AsFloat((Int4)D2D.GetInput(0));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CastFloatToUIntShader
        : IPixelShader<CastFloatToUIntShader>
    {
        static IPixelShaderTransformImpl IPixelShader<CastFloatToUIntShader>.CreateTransform(in CastFloatToUIntShader shader)
        {
            return PixelShaderTransforms.CreateDefault<CastFloatToUIntShader>(in shader);
        }

        public Float4 Execute()
        {
            // Converts each float value to a uint, dropping the fraction (3.9 gives 3), and keeps
            // the uint's bits in the output channel.
            return Hlsl.AsFloat((UInt4)D2D.GetInput(0));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CastIntToFloatShader
        : IPixelShader<CastIntToFloatShader>
    {
        static IPixelShaderTransformImpl IPixelShader<CastIntToFloatShader>.CreateTransform(in CastIntToFloatShader shader)
        {
            return PixelShaderTransforms.CreateDefault<CastIntToFloatShader>(in shader);
        }

        public Float4 Execute()
        {
            // Reads the channel bits as an int and converts that number to a float value, so bits
            // holding -3 give -3.0; ints above 2^24 may round, e.g. 16777217 gives 16777216.0.
            return (Float4)Hlsl.AsInt(D2D.GetInput(0));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CastIntToUIntShader
        : IPixelShader<CastIntToUIntShader>
    {
        static IPixelShaderTransformImpl IPixelShader<CastIntToUIntShader>.CreateTransform(in CastIntToUIntShader shader)
        {
            return PixelShaderTransforms.CreateDefault<CastIntToUIntShader>(in shader);
        }

        public Float4 Execute()
        {
            // An int-to-uint conversion keeps the same 32 bits, so bits holding -1 read back as
            // 4294967295 and the output bits equal the input bits.
            return Hlsl.AsFloat((UInt4)Hlsl.AsInt(D2D.GetInput(0)));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CastUIntToFloatShader
        : IPixelShader<CastUIntToFloatShader>
    {
        static IPixelShaderTransformImpl IPixelShader<CastUIntToFloatShader>.CreateTransform(in CastUIntToFloatShader shader)
        {
            return PixelShaderTransforms.CreateDefault<CastUIntToFloatShader>(in shader);
        }

        public Float4 Execute()
        {
            // Reads the channel bits as a uint and converts that number to a float value; large
            // values round, so 4294967295 becomes 4294967296.0.
            return (Float4)Hlsl.AsUInt(D2D.GetInput(0));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CastUIntToIntShader
        : IPixelShader<CastUIntToIntShader>
    {
        static IPixelShaderTransformImpl IPixelShader<CastUIntToIntShader>.CreateTransform(in CastUIntToIntShader shader)
        {
            return PixelShaderTransforms.CreateDefault<CastUIntToIntShader>(in shader);
        }

        public Float4 Execute()
        {
            // A uint-to-int conversion keeps the same 32 bits, so bits holding 4294967295 read
            // back as -1 while the stored pattern is unchanged.
            return Hlsl.AsFloat((Int4)Hlsl.AsUInt(D2D.GetInput(0)));
        }
    }
}
