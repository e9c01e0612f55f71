/*
 * Builds a Direct2D binary operation from three enum choices: what kind the first operand is, what
 * kind the second is, and which operator to apply. Create walks nested switches and returns one of
 * four generic wrappers: Input1Input2Transform, Input1Value2Transform, Value1Input2Transform or
 * Value1Value2Transform. Each wrapper is closed over a pixel shader struct for that operand shape
 * and operator. The shader structs are spread across the partial declarations of this class. Each
 * one reads its images with D2D.GetInput, holds its constants as fields that a static Create
 * fills, supplies a transform through CreateTransform, and exposes a stdcall CreateEffect that
 * Direct2D calls natively.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    /// <summary>
    /// Each call returns a newly allocated wrapper, and nothing is cached between calls. The four
    /// shapes times thirteen operators give fifty-two shader types. For example, parameter1 =
    /// Value, parameter2 = Input and Subtract lead to
    /// Value1Input2Transform&lt;SubtractValueInputShader&gt;. A bad parameter1 throws before
    /// parameter2 or the operator is examined.
    /// </summary>
    public static IHlslBinaryTransform Create(
        IDeviceEffectContext effectContext,
        HlslBinaryOperator @operator,
        HlslEffectParameter parameter1,
        HlslEffectParameter parameter2)
    {
        // The outer switch is on the first operand and the inner on the second, so every shape
        // keeps its operand order. This matters for Subtract, Divide, Modulus and their AsInt
        // forms, where swapping the operands changes the result.
        switch (parameter1)
        {
            case HlslEffectParameter.Input:
                switch (parameter2)
                {
                    // With both operands as images, the shaders declare two inputs. Input 0 is the
                    // first operand and input 1 the second, as AddInputInputShader and
                    // SubtractInputInputShader read them.
                    case HlslEffectParameter.Input:
                        switch (@operator)
                        {
                            case HlslBinaryOperator.Add:
                                return new Input1Input2Transform<AddInputInputShader>(effectContext);

                            // SubtractInputInputShader computes input 0 minus input 1 per channel,
                            // so this order must match the order in which the wrapper binds the
                            // images.
                            case HlslBinaryOperator.Subtract:
                                return new Input1Input2Transform<SubtractInputInputShader>(effectContext);

                            case HlslBinaryOperator.Multiply:
                                return new Input1Input2Transform<MultiplyInputInputShader>(effectContext);

                            case HlslBinaryOperator.Divide:
                                return new Input1Input2Transform<DivideInputInputShader>(effectContext);

                            case HlslBinaryOperator.Modulus:
                                return new Input1Input2Transform<ModulusInputInputShader>(effectContext);

                            // The AsInt operators treat each channel's 32 bits as a signed int,
                            // not as a float. DivideAsIntInputInputShader, for example,
                            // reinterprets both inputs with AsInt, divides, and reinterprets the
                            // result with AsFloat.
                            case HlslBinaryOperator.AddAsInt:
                                return new Input1Input2Transform<AddAsIntInputInputShader>(effectContext);

                            case HlslBinaryOperator.SubtractAsInt:
                                return new Input1Input2Transform<SubtractAsIntInputInputShader>(effectContext);

                            case HlslBinaryOperator.MultiplyAsInt:
                                return new Input1Input2Transform<MultiplyAsIntInputInputShader>(effectContext);

                            // The first operand's bits are the dividend. Swapping the inputs would
                            // divide the second image by the first.
                            case HlslBinaryOperator.DivideAsInt:
                                return new Input1Input2Transform<DivideAsIntInputInputShader>(effectContext);

                            case HlslBinaryOperator.ModulusAsInt:
                                return new Input1Input2Transform<ModulusAsIntInputInputShader>(effectContext);

                            case HlslBinaryOperator.BitwiseAnd:
                                return new Input1Input2Transform<BitwiseAndInputInputShader>(effectContext);

                            case HlslBinaryOperator.BitwiseOr:
                                return new Input1Input2Transform<BitwiseOrInputInputShader>(effectContext);

                            case HlslBinaryOperator.BitwiseXor:
                                return new Input1Input2Transform<BitwiseXorInputInputShader>(effectContext);

                            // Any operator not listed here throws instead of returning null,
                            // including an undefined value cast to the enum.
                            default:
                                // The message names @operator, so a caller can tell an unknown
                                // operator apart from an unknown operand kind.
                                throw ExceptionUtil.InvalidEnumArgumentException(@operator, nameof(@operator));
                        }

                    // Here the constant is the second operand. These shader types take it through
                    // IValue2Shader.Create as value2, as AddInputValueShader and
                    // SubtractInputValueShader do.
                    case HlslEffectParameter.Value:
                        switch (@operator)
                        {
                            case HlslBinaryOperator.Add:
                                return new Input1Value2Transform<AddInputValueShader>(effectContext);

                            case HlslBinaryOperator.Subtract:
                                // SubtractInputValueShader subtracts value2 from every pixel,
                                // alpha channel included. For example, pixel (0.5, 0.5, 0.5, 1)
                                // minus value2 (0.25, 0, 0, 0) gives (0.25, 0.5, 0.5, 1).
                                return new Input1Value2Transform<SubtractInputValueShader>(effectContext);

                            case HlslBinaryOperator.Multiply:
                                return new Input1Value2Transform<MultiplyInputValueShader>(effectContext);

                            case HlslBinaryOperator.Divide:
                                return new Input1Value2Transform<DivideInputValueShader>(effectContext);

                            case HlslBinaryOperator.Modulus:
                                return new Input1Value2Transform<ModulusInputValueShader>(effectContext);

                            case HlslBinaryOperator.AddAsInt:
                                return new Input1Value2Transform<AddAsIntInputValueShader>(effectContext);

                            case HlslBinaryOperator.SubtractAsInt:
                                return new Input1Value2Transform<SubtractAsIntInputValueShader>(effectContext);

                            case HlslBinaryOperator.MultiplyAsInt:
                                return new Input1Value2Transform<MultiplyAsIntInputValueShader>(effectContext);

                            case HlslBinaryOperator.DivideAsInt:
                                return new Input1Value2Transform<DivideAsIntInputValueShader>(effectContext);

                            case HlslBinaryOperator.ModulusAsInt:
                                return new Input1Value2Transform<ModulusAsIntInputValueShader>(effectContext);

                            case HlslBinaryOperator.BitwiseAnd:
                                return new Input1Value2Transform<BitwiseAndInputValueShader>(effectContext);

                            case HlslBinaryOperator.BitwiseOr:
                                return new Input1Value2Transform<BitwiseOrInputValueShader>(effectContext);

                            case HlslBinaryOperator.BitwiseXor:
                                return new Input1Value2Transform<BitwiseXorInputValueShader>(effectContext);

                            default:
                                throw ExceptionUtil.InvalidEnumArgumentException(@operator, nameof(@operator));
                        }

                    // Only Input and Value are accepted for either operand; any other value
                    // throws.
                    default:
                        // An invalid parameter2 throws even when @operator is valid, because this
                        // default is reached before the operator switch.
                        throw ExceptionUtil.InvalidEnumArgumentException(parameter2, nameof(parameter2));
                }

            // Value-first shapes have their own wrapper and shader types rather than reusing the
            // input-first ones with the arguments swapped.
            case HlslEffectParameter.Value:
                switch (parameter2)
                {
                    // The constant is operand one and the image is operand two.
                    // MultiplyValueInputShader, for example, stores value1 and computes value1 *
                    // GetInput(0).
                    case HlslEffectParameter.Input:
                        switch (@operator)
                        {
                            case HlslBinaryOperator.Add:
                                return new Value1Input2Transform<AddValueInputShader>(effectContext);

                            case HlslBinaryOperator.Subtract:
                                return new Value1Input2Transform<SubtractValueInputShader>(effectContext);

                            case HlslBinaryOperator.Multiply:
                                // MultiplyValueInputShader declares one point-sampled input and a
                                // single value1 field, which is filled through
                                // IValue1Shader.Create.
                                return new Value1Input2Transform<MultiplyValueInputShader>(effectContext);

                            case HlslBinaryOperator.Divide:
                                return new Value1Input2Transform<DivideValueInputShader>(effectContext);

                            case HlslBinaryOperator.Modulus:
                                return new Value1Input2Transform<ModulusValueInputShader>(effectContext);

                            case HlslBinaryOperator.AddAsInt:
                                return new Value1Input2Transform<AddAsIntValueInputShader>(effectContext);

                            case HlslBinaryOperator.SubtractAsInt:
                                return new Value1Input2Transform<SubtractAsIntValueInputShader>(effectContext);

                            case HlslBinaryOperator.MultiplyAsInt:
                                return new Value1Input2Transform<MultiplyAsIntValueInputShader>(effectContext);

                            case HlslBinaryOperator.DivideAsInt:
                                return new Value1Input2Transform<DivideAsIntValueInputShader>(effectContext);

                            case HlslBinaryOperator.ModulusAsInt:
                                return new Value1Input2Transform<ModulusAsIntValueInputShader>(effectContext);

                            case HlslBinaryOperator.BitwiseAnd:
                                return new Value1Input2Transform<BitwiseAndValueInputShader>(effectContext);

                            case HlslBinaryOperator.BitwiseOr:
                                return new Value1Input2Transform<BitwiseOrValueInputShader>(effectContext);

                            case HlslBinaryOperator.BitwiseXor:
                                return new Value1Input2Transform<BitwiseXorValueInputShader>(effectContext);

                            default:
                                throw ExceptionUtil.InvalidEnumArgumentException(@operator, nameof(@operator));
                        }

                    // With two constants, the shaders declare zero inputs and receive both
                    // operands through IValue1Value2Shader.Create as value1 and value2.
                    case HlslEffectParameter.Value:
                        switch (@operator)
                        {
                            case HlslBinaryOperator.Add:
                                return new Value1Value2Transform<AddValueValueShader>(effectContext);

                            case HlslBinaryOperator.Subtract:
                                return new Value1Value2Transform<SubtractValueValueShader>(effectContext);

                            case HlslBinaryOperator.Multiply:
                                return new Value1Value2Transform<MultiplyValueValueShader>(effectContext);

                            case HlslBinaryOperator.Divide:
                                return new Value1Value2Transform<DivideValueValueShader>(effectContext);

                            case HlslBinaryOperator.Modulus:
                                return new Value1Value2Transform<ModulusValueValueShader>(effectContext);

                            case HlslBinaryOperator.AddAsInt:
                                return new Value1Value2Transform<AddAsIntValueValueShader>(effectContext);

                            case HlslBinaryOperator.SubtractAsInt:
                                return new Value1Value2Transform<SubtractAsIntValueValueShader>(effectContext);

                            // MultiplyAsIntValueValueShader reinterprets both constants as signed
                            // ints, multiplies them per channel and reinterprets the product as a
                            // float. For example, bit patterns 3 and 5 give bit pattern 15.
                            case HlslBinaryOperator.MultiplyAsInt:
                                return new Value1Value2Transform<MultiplyAsIntValueValueShader>(effectContext);

                            case HlslBinaryOperator.DivideAsInt:
                                return new Value1Value2Transform<DivideAsIntValueValueShader>(effectContext);

                            case HlslBinaryOperator.ModulusAsInt:
                                return new Value1Value2Transform<ModulusAsIntValueValueShader>(effectContext);

                            case HlslBinaryOperator.BitwiseAnd:
                                return new Value1Value2Transform<BitwiseAndValueValueShader>(effectContext);

                            case HlslBinaryOperator.BitwiseOr:
                                return new Value1Value2Transform<BitwiseOrValueValueShader>(effectContext);

                            case HlslBinaryOperator.BitwiseXor:
                                return new Value1Value2Transform<BitwiseXorValueValueShader>(effectContext);

                            default:
                                throw ExceptionUtil.InvalidEnumArgumentException(@operator, nameof(@operator));
                        }

                    default:
                        // This mirrors the parameter2 default in the input-first branch, so an
                        // invalid parameter2 is reported the same way whatever parameter1 is.
                        throw ExceptionUtil.InvalidEnumArgumentException(parameter2, nameof(parameter2));
                }

            default:
                // Any parameter1 other than Input or Value lands here, including an undefined
                // value cast to the enum.
                throw ExceptionUtil.InvalidEnumArgumentException(parameter1, nameof(parameter1));
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(
        D2D1CompileOptions.OptimizationLevel3
            | D2D1CompileOptions.PackMatrixRowMajor
            | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct AddInputInputShader
        : IPixelShader<AddInputInputShader>
    {
        /// <summary>
        /// Adds two input images pixel by pixel. Point filtering and TrivialSampling declare that
        /// each output pixel reads both inputs only at its own position, so Direct2D need not grow
        /// or offset the input rectangles. Sampling a neighbouring pixel in Execute would break
        /// that declaration.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<AddInputInputShader>.CreateTransform(in AddInputInputShader shader)
        {
            // The default transform is enough because Execute reads each input only at the current
            // position.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// Runs once per output pixel, with no constants, so the result depends only on the two
        /// input colours at that pixel.
        /// </summary>
        public Float4 Execute()
        {
            // Because input 0 is declared with D2DInputSimple, it is read with GetInput at the
            // current position rather than sampled at a coordinate.
            Float4 color1 = D2D.GetInput(0);
            // Input 1 is declared with D2DInputSimple too. If either input became a complex input,
            // this call would need to change to coordinate sampling.
            Float4 color2 = D2D.GetInput(1);
            // This works per component, alpha included, and the shader does not clamp. For
            // example, (0.25, 0.5, 0, 1) + (0.5, 0.75, 0, 1) gives (0.75, 1.25, 0, 2).
            return color1 + color2;
        }

        /// <summary>
        /// Exported as a stdcall function pointer so native Direct2D code can call it to create the
        /// effect. The int is an HRESULT, and an exception escaping this method would end the
        /// process.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            // CreateEffectUnsafe builds the Direct2D effect implementation for this shader type
            // and writes it through effectImpl. Its int result is handed straight back to the
            // native caller.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AddInputInputShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(
        D2D1CompileOptions.OptimizationLevel3
            | D2D1CompileOptions.PackMatrixRowMajor
            | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct AddInputValueShader
        : IValue2Shader<AddInputValueShader>,
          IPixelShader<AddInputValueShader>
    {
        /// <summary>
        /// Adds a constant colour to one input image. value2 is a shader field, so every pixel sees
        /// the same value. Only one input is declared, and a second image is never read.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// This static interface member lets the generic Input1Value2Transform build the shader
        /// from a colour without knowing its concrete type.
        /// </summary>
        static AddInputValueShader IValue2Shader<AddInputValueShader>.Create(Float4 value2)
        {
            // AutoConstructor generates a constructor whose parameters follow the field
            // declaration order. With the single field value2, the call maps directly.
            return new AddInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<AddInputValueShader>.CreateTransform(in AddInputValueShader shader)
        {
            // The default transform is correct here only because Execute reads input 0 at its own
            // position and reads nothing else from the image.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // This is the only image the shader reads, matching D2DInputCount(1) on the struct.
            Float4 color1 = D2D.GetInput(0);
            // The same Float4 is used for every pixel, so the output varies only with color1.
            Float4 color2 = value2;
            // The sum is taken per channel with no clamp. For example, pixel (0.25, 0.5, 0, 1)
            // plus value2 (0.1, 0.1, 0.1, 0) gives (0.35, 0.6, 0.1, 1). Opacity is unchanged only
            // when value2.W is 0.
            return color1 + color2;
        }
    }
}
