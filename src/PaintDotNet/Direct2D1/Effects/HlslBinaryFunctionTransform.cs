/*
 * Builds Direct2D pixel-shader transforms that apply a two-argument HLSL function to each pixel.
 * Each operand can be an effect input image or a constant Float4 value. The Create factory chooses
 * one of four generic transform wrappers from the two operand kinds, then chooses the shader
 * struct for the requested function as the type argument. Each shader struct's Execute body
 * computes one output pixel, and its static CreateTransform supplies the default pixel-shader
 * transform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    /// <summary>
    /// Only the transform and shader types are chosen here; effectContext is handed unchanged to
    /// the chosen transform's constructor. For example, Create(ctx, Pow, Input, Value) returns new
    /// Input1Value2Transform&lt;PowInputValueShader&gt;(ctx).
    /// </summary>
    public static IHlslBinaryTransform Create(
        IDeviceEffectContext effectContext,
        HlslBinaryFunction function,
        HlslEffectParameter parameter1,
        HlslEffectParameter parameter2)
    {
        // The switch is nested as parameter1, then parameter2, then function, giving four operand
        // combinations times eleven functions. Any enum value outside the listed cases throws an
        // invalid-enum-argument exception naming the argument that failed, rather than returning
        // null.
        return parameter1 switch
        {
            HlslEffectParameter.Input => parameter2 switch
            {
                HlslEffectParameter.Input => function switch
                {
                    HlslBinaryFunction.Atan2 => new Input1Input2Transform<Atan2InputInputShader>(effectContext),
                    HlslBinaryFunction.Fmod => new Input1Input2Transform<FmodInputInputShader>(effectContext),
                    HlslBinaryFunction.Ldexp => new Input1Input2Transform<LdexpInputInputShader>(effectContext),
                    HlslBinaryFunction.Max => new Input1Input2Transform<MaxInputInputShader>(effectContext),
                    HlslBinaryFunction.Min => new Input1Input2Transform<MinInputInputShader>(effectContext),
                    HlslBinaryFunction.Pow => new Input1Input2Transform<PowInputInputShader>(effectContext),
                    HlslBinaryFunction.Reflect => new Input1Input2Transform<ReflectInputInputShader>(effectContext),
                    HlslBinaryFunction.Step => new Input1Input2Transform<StepInputInputShader>(effectContext),
                    HlslBinaryFunction.Distance => new Input1Input2Transform<DistanceInputInputShader>(effectContext),
                    HlslBinaryFunction.Dot => new Input1Input2Transform<DotInputInputShader>(effectContext),
                    HlslBinaryFunction.Cross => new Input1Input2Transform<CrossInputInputShader>(effectContext),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException<HlslBinaryFunction>(function, nameof(function)),
                },
                HlslEffectParameter.Value => function switch
                {
                    HlslBinaryFunction.Atan2 => new Input1Value2Transform<Atan2InputValueShader>(effectContext),
                    HlslBinaryFunction.Fmod => new Input1Value2Transform<FmodInputValueShader>(effectContext),
                    HlslBinaryFunction.Ldexp => new Input1Value2Transform<LdexpInputValueShader>(effectContext),
                    HlslBinaryFunction.Max => new Input1Value2Transform<MaxInputValueShader>(effectContext),
                    HlslBinaryFunction.Min => new Input1Value2Transform<MinInputValueShader>(effectContext),
                    HlslBinaryFunction.Pow => new Input1Value2Transform<PowInputValueShader>(effectContext),
                    HlslBinaryFunction.Reflect => new Input1Value2Transform<ReflectInputValueShader>(effectContext),
                    HlslBinaryFunction.Step => new Input1Value2Transform<StepInputValueShader>(effectContext),
                    HlslBinaryFunction.Distance => new Input1Value2Transform<DistanceInputValueShader>(effectContext),
                    HlslBinaryFunction.Dot => new Input1Value2Transform<DotInputValueShader>(effectContext),
                    HlslBinaryFunction.Cross => new Input1Value2Transform<CrossInputValueShader>(effectContext),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException<HlslBinaryFunction>(function, nameof(function)),
                },
                _ => throw ExceptionUtil.InvalidEnumArgumentException<HlslEffectParameter>(parameter2, nameof(parameter2)),
            },
            HlslEffectParameter.Value => parameter2 switch
            {
                HlslEffectParameter.Input => function switch
                {
                    HlslBinaryFunction.Atan2 => new Value1Input2Transform<Atan2ValueInputShader>(effectContext),
                    HlslBinaryFunction.Fmod => new Value1Input2Transform<FmodValueInputShader>(effectContext),
                    HlslBinaryFunction.Ldexp => new Value1Input2Transform<LdexpValueInputShader>(effectContext),
                    HlslBinaryFunction.Max => new Value1Input2Transform<MaxValueInputShader>(effectContext),
                    HlslBinaryFunction.Min => new Value1Input2Transform<MinValueInputShader>(effectContext),
                    HlslBinaryFunction.Pow => new Value1Input2Transform<PowValueInputShader>(effectContext),
                    HlslBinaryFunction.Reflect => new Value1Input2Transform<ReflectValueInputShader>(effectContext),
                    HlslBinaryFunction.Step => new Value1Input2Transform<StepValueInputShader>(effectContext),
                    HlslBinaryFunction.Distance => new Value1Input2Transform<DistanceValueInputShader>(effectContext),
                    HlslBinaryFunction.Dot => new Value1Input2Transform<DotValueInputShader>(effectContext),
                    HlslBinaryFunction.Cross => new Value1Input2Transform<CrossValueInputShader>(effectContext),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException<HlslBinaryFunction>(function, nameof(function)),
                },
                HlslEffectParameter.Value => function switch
                {
                    HlslBinaryFunction.Atan2 => new Value1Value2Transform<Atan2ValueValueShader>(effectContext),
                    HlslBinaryFunction.Fmod => new Value1Value2Transform<FmodValueValueShader>(effectContext),
                    HlslBinaryFunction.Ldexp => new Value1Value2Transform<LdexpValueValueShader>(effectContext),
                    HlslBinaryFunction.Max => new Value1Value2Transform<MaxValueValueShader>(effectContext),
                    HlslBinaryFunction.Min => new Value1Value2Transform<MinValueValueShader>(effectContext),
                    HlslBinaryFunction.Pow => new Value1Value2Transform<PowValueValueShader>(effectContext),
                    HlslBinaryFunction.Reflect => new Value1Value2Transform<ReflectValueValueShader>(effectContext),
                    HlslBinaryFunction.Step => new Value1Value2Transform<StepValueValueShader>(effectContext),
                    HlslBinaryFunction.Distance => new Value1Value2Transform<DistanceValueValueShader>(effectContext),
                    HlslBinaryFunction.Dot => new Value1Value2Transform<DotValueValueShader>(effectContext),
                    HlslBinaryFunction.Cross => new Value1Value2Transform<CrossValueValueShader>(effectContext),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException<HlslBinaryFunction>(function, nameof(function)),
                },
                _ => throw ExceptionUtil.InvalidEnumArgumentException<HlslEffectParameter>(parameter2, nameof(parameter2)),
            },
            _ => throw ExceptionUtil.InvalidEnumArgumentException<HlslEffectParameter>(parameter1, nameof(parameter1)),
        };
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Atan2InputInputShader
        : IPixelShader<Atan2InputInputShader>
    {
        /// <summary>
        /// Returns the ComputeSharp default transform for this shader, passing the shader by
        /// reference. With two simple, point-filtered inputs and trivial sampling, this shader
        /// reads only the pixel at the same position in each input.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<Atan2InputInputShader>.CreateTransform(in Atan2InputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault<Atan2InputInputShader>(in shader);
        }

        /// <summary>
        /// Runs once per output pixel on the GPU. Input 0 is the first argument to atan2 and input
        /// 1 is the second, so swapping the effect's inputs changes the result.
        /// </summary>
        public Float4 Execute()
        {
            Float4 lhs = D2D.GetInput(0);
            Float4 rhs = D2D.GetInput(1);
            // Hlsl.Atan2 on Float4 works per component, so all four channels, including alpha,
            // become atan2(lhs, rhs). Each channel is an angle in radians between -π and π. For
            // example, lhs (1, 0, -1, 1) and rhs (1, 1, 1, 1) give about (0.785, 0, -0.785,
            // 0.785).
            Float4 result = Hlsl.Atan2(lhs, rhs);

            return result;
        }

        /// <summary>
        /// Exposes a stdcall entry point that native code can call directly. It writes the new
        /// effect implementation through the effectImpl pointer and returns the integer status
        /// produced by CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<Atan2InputInputShader>(effectImpl);
        }
    }

    [AutoConstructor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Atan2InputValueShader
        : IValue2Shader<Atan2InputValueShader>
    {
        /// <summary>
        /// Holds the constant second operand. It is set once when the shader is constructed and
        /// stays the same for every pixel, unlike the per-pixel input read in Execute.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// Implements the static interface member so that generic code constrained to IValue2Shader
        /// can build this shader from a Float4 without naming the concrete type. It calls the
        /// constructor that takes value2.
        /// </summary>
        static Atan2InputValueShader IValue2Shader<Atan2InputValueShader>.Create(Float4 value2)
        {
            return new Atan2InputValueShader(value2);
        }

        /// <summary>
        /// Same default transform as the two-input shader. Here only input 0 is declared and
        /// sampled, because the second operand comes from value2.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<Atan2InputValueShader>.CreateTransform(in Atan2InputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault<Atan2InputValueShader>(in shader);
        }

        /// <summary>
        /// Input 0 gives the first atan2 argument and the stored constant gives the second. With
        /// value2 = (0, 0, 0, 0), any pixel with positive channels gives π/2 in each channel.
        /// </summary>
        public Float4 Execute()
        {
            Float4 lhs = D2D.GetInput(0);
            Float4 rhs = value2;
            // The calculation is per component, as in the two-input shader. A channel with lhs 0
            // and value2 -1 gives π, and a channel with lhs -1 and value2 0 gives -π/2.
            Float4 result = Hlsl.Atan2(lhs, rhs);
            return result;
        }
    }
}
