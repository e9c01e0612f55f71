/*
 * Integer division and remainder over float channels reinterpreted as signed 32-bit ints.
 * DivideAsIntValueValueShader divides two constants and has no input, while
 * ModulusAsIntInputInputShader takes the remainder of input 0 by input 1 at each pixel. Both
 * convert their operands with Hlsl.AsInt, do the integer operation, and write the result back with
 * Hlsl.AsFloat. Each output channel therefore carries int bits, not a float value.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    [D2DInputCount(0)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct DivideAsIntValueValueShader : IValue1Value2Shader<DivideAsIntValueValueShader>, IPixelShader<DivideAsIntValueValueShader>
    {
        /// <summary>
        /// Dividend. Its bits are read as a signed int.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// Divisor, read the same way. Example: int 7 divided by 2 gives 3, and -7 divided by 2
        /// gives -3.
        /// </summary>
        private readonly Float4 value2;

        static DivideAsIntValueValueShader IValue1Value2Shader<DivideAsIntValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new DivideAsIntValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<DivideAsIntValueValueShader>.CreateTransform(in DivideAsIntValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Both operands are constants, so every pixel gets the same four integer quotients,
            // truncated toward zero.
            return Hlsl.AsFloat(Hlsl.AsInt(value1) / Hlsl.AsInt(value2));
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct ModulusAsIntInputInputShader : IPixelShader<ModulusAsIntInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<ModulusAsIntInputInputShader>.CreateTransform(in ModulusAsIntInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// Example: channel ints 7 and 3 give 1, while -7 and 3 give -1, because the sign follows
        /// the dividend.
        /// </summary>
        public Float4 Execute()
        {
            // Point filtering on both inputs keeps texels unblended, so their bit patterns reach
            // this remainder intact.
            return Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) % Hlsl.AsInt(D2D.GetInput(1)));
        }
    }
}
