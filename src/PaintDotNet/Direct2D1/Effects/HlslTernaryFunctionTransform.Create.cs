/*
 * Chooses, from a ternary HLSL function and whether each of its three operands is an image or a
 * constant, one of forty transform classes, each paired with the shader built for that exact
 * pattern. Create first checks each operand kind and only then reduces it to a flag, where true
 * means constant. It switches on the function and the three flags together. The returned
 * transform's Parameter1 to Parameter3 report the kinds chosen here. A later SetParameters call
 * must pass the same kinds, because it compares them against those properties before wiring any
 * inputs or constants.
 */
namespace PaintDotNet.Direct2D1.Effects;

partial class HlslTernaryFunctionTransform
{
    /// <summary>
    /// Picks the shader compiled for this function and this choice of image or constant for each
    /// operand, and the transform that feeds it.
    /// </summary>
    public static IHlslTernaryTransform Create(
        IDeviceEffectContext effectContext,
        HlslTernaryFunction function,
        HlslEffectParameter parameter1,
        HlslEffectParameter parameter2,
        HlslEffectParameter parameter3)
    {
        // These checks must come before the flag step, because any kind other than Value would
        // otherwise become false and quietly pick an image-input shader. For example, an undefined
        // enum value would be wired as if it were an image.
        VerifyParameterKind(parameter1, nameof(parameter1));
        VerifyParameterKind(parameter2, nameof(parameter2));
        VerifyParameterKind(parameter3, nameof(parameter3));

        // For example, (Lerp, Input, Value, Input) gives the flags false, true, false, which
        // selects Input1Value2Input3Transform<LerpInputValueInputShader>. The transform class and
        // the shader name always spell out the same pattern.
        bool v1 = parameter1 == HlslEffectParameter.Value;
        bool v2 = parameter2 == HlslEffectParameter.Value;
        bool v3 = parameter3 == HlslEffectParameter.Value;

        // Each of the five functions lists all eight flag combinations. The discard arm is
        // therefore reached only for a function value outside those five, and it reports the
        // function, never a parameter.
        return (function, v1, v2, v3) switch
        {
            (HlslTernaryFunction.Clamp, false, false, false) => new Input1Input2Input3Transform<ClampInputInputInputShader>(effectContext),
            (HlslTernaryFunction.Clamp, false, false, true) => new Input1Input2Value3Transform<ClampInputInputValueShader>(effectContext),
            (HlslTernaryFunction.Clamp, false, true, false) => new Input1Value2Input3Transform<ClampInputValueInputShader>(effectContext),
            (HlslTernaryFunction.Clamp, false, true, true) => new Input1Value2Value3Transform<ClampInputValueValueShader>(effectContext),
            (HlslTernaryFunction.Clamp, true, false, false) => new Value1Input2Input3Transform<ClampValueInputInputShader>(effectContext),
            (HlslTernaryFunction.Clamp, true, false, true) => new Value1Input2Value3Transform<ClampValueInputValueShader>(effectContext),
            (HlslTernaryFunction.Clamp, true, true, false) => new Value1Value2Input3Transform<ClampValueValueInputShader>(effectContext),
            (HlslTernaryFunction.Clamp, true, true, true) => new Value1Value2Value3Transform<ClampValueValueValueShader>(effectContext),
            (HlslTernaryFunction.Lerp, false, false, false) => new Input1Input2Input3Transform<LerpInputInputInputShader>(effectContext),
            (HlslTernaryFunction.Lerp, false, false, true) => new Input1Input2Value3Transform<LerpInputInputValueShader>(effectContext),
            (HlslTernaryFunction.Lerp, false, true, false) => new Input1Value2Input3Transform<LerpInputValueInputShader>(effectContext),
            (HlslTernaryFunction.Lerp, false, true, true) => new Input1Value2Value3Transform<LerpInputValueValueShader>(effectContext),
            (HlslTernaryFunction.Lerp, true, false, false) => new Value1Input2Input3Transform<LerpValueInputInputShader>(effectContext),
            (HlslTernaryFunction.Lerp, true, false, true) => new Value1Input2Value3Transform<LerpValueInputValueShader>(effectContext),
            (HlslTernaryFunction.Lerp, true, true, false) => new Value1Value2Input3Transform<LerpValueValueInputShader>(effectContext),
            (HlslTernaryFunction.Lerp, true, true, true) => new Value1Value2Value3Transform<LerpValueValueValueShader>(effectContext),
            (HlslTernaryFunction.SmoothStep, false, false, false) => new Input1Input2Input3Transform<SmoothStepInputInputInputShader>(effectContext),
            (HlslTernaryFunction.SmoothStep, false, false, true) => new Input1Input2Value3Transform<SmoothStepInputInputValueShader>(effectContext),
            (HlslTernaryFunction.SmoothStep, false, true, false) => new Input1Value2Input3Transform<SmoothStepInputValueInputShader>(effectContext),
            (HlslTernaryFunction.SmoothStep, false, true, true) => new Input1Value2Value3Transform<SmoothStepInputValueValueShader>(effectContext),
            (HlslTernaryFunction.SmoothStep, true, false, false) => new Value1Input2Input3Transform<SmoothStepValueInputInputShader>(effectContext),
            (HlslTernaryFunction.SmoothStep, true, false, true) => new Value1Input2Value3Transform<SmoothStepValueInputValueShader>(effectContext),
            (HlslTernaryFunction.SmoothStep, true, true, false) => new Value1Value2Input3Transform<SmoothStepValueValueInputShader>(effectContext),
            (HlslTernaryFunction.SmoothStep, true, true, true) => new Value1Value2Value3Transform<SmoothStepValueValueValueShader>(effectContext),
            (HlslTernaryFunction.Mad, false, false, false) => new Input1Input2Input3Transform<MadInputInputInputShader>(effectContext),
            (HlslTernaryFunction.Mad, false, false, true) => new Input1Input2Value3Transform<MadInputInputValueShader>(effectContext),
            (HlslTernaryFunction.Mad, false, true, false) => new Input1Value2Input3Transform<MadInputValueInputShader>(effectContext),
            (HlslTernaryFunction.Mad, false, true, true) => new Input1Value2Value3Transform<MadInputValueValueShader>(effectContext),
            (HlslTernaryFunction.Mad, true, false, false) => new Value1Input2Input3Transform<MadValueInputInputShader>(effectContext),
            (HlslTernaryFunction.Mad, true, false, true) => new Value1Input2Value3Transform<MadValueInputValueShader>(effectContext),
            (HlslTernaryFunction.Mad, true, true, false) => new Value1Value2Input3Transform<MadValueValueInputShader>(effectContext),
            (HlslTernaryFunction.Mad, true, true, true) => new Value1Value2Value3Transform<MadValueValueValueShader>(effectContext),
            (HlslTernaryFunction.FaceForward, false, false, false) => new Input1Input2Input3Transform<FaceForwardInputInputInputShader>(effectContext),
            (HlslTernaryFunction.FaceForward, false, false, true) => new Input1Input2Value3Transform<FaceForwardInputInputValueShader>(effectContext),
            (HlslTernaryFunction.FaceForward, false, true, false) => new Input1Value2Input3Transform<FaceForwardInputValueInputShader>(effectContext),
            (HlslTernaryFunction.FaceForward, false, true, true) => new Input1Value2Value3Transform<FaceForwardInputValueValueShader>(effectContext),
            (HlslTernaryFunction.FaceForward, true, false, false) => new Value1Input2Input3Transform<FaceForwardValueInputInputShader>(effectContext),
            (HlslTernaryFunction.FaceForward, true, false, true) => new Value1Input2Value3Transform<FaceForwardValueInputValueShader>(effectContext),
            (HlslTernaryFunction.FaceForward, true, true, false) => new Value1Value2Input3Transform<FaceForwardValueValueInputShader>(effectContext),
            (HlslTernaryFunction.FaceForward, true, true, true) => new Value1Value2Value3Transform<FaceForwardValueValueValueShader>(effectContext),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(function, nameof(function)),
        };
    }

    /// <summary>
    /// Only Input and Value pass. Any other value, defined or not, throws and names the parameter
    /// that carried it, so the caller can tell which of the three operands was wrong.
    /// </summary>
    private static void VerifyParameterKind(HlslEffectParameter parameter, string paramName)
    {
        if (parameter != HlslEffectParameter.Input && parameter != HlslEffectParameter.Value)
        {
            throw ExceptionUtil.InvalidEnumArgumentException(parameter, paramName);
        }
    }
}
