/*
 * Defines Direct2D pixel shaders that multiply an image by a constant or two constants together,
 * one struct per operand arrangement. Each struct's static Create builds the shader from the
 * constant operands through an HlslTransform interface, and CreateTransform attaches a default
 * transform. Execute computes each output pixel, and CreateEffect is the unmanaged stdcall entry
 * point that Direct2D calls to instantiate the effect.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Effects.PixelShaders;
using PointerToolkit;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Multiplies its two operands together. Either can be an input image or a constant value.
/// </summary>
internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    /// <summary>
    /// Multiplies the input image by a constant value.
    /// </summary>
    internal readonly partial struct MultiplyInputValueShader : HlslTransform.IValue2Shader<MultiplyInputValueShader>
    {
        /// <summary>
        /// Stdcall with no managed caller, so Direct2D can call it through a function pointer; it
        /// writes the new effect into effectImpl and returns an HRESULT-style int.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MultiplyInputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Multiplies a constant value by the input image.
    /// </summary>
    [AutoConstructor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct MultiplyValueInputShader : HlslTransform.IValue1Shader<MultiplyValueInputShader>
    { 
        /// <summary>
        /// The constant left operand, stored as four floats so it can scale every channel.
        /// </summary>
        private readonly Float4 value1;

        static MultiplyValueInputShader HlslTransform.IValue1Shader<MultiplyValueInputShader>.Create(Float4 value1)
        {
            return new MultiplyValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<MultiplyValueInputShader>.CreateTransform(in MultiplyValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault<MultiplyValueInputShader>(in shader);
        }

        /// <summary>
        /// Float4 multiplication is per component, e.g. value1 (2, 2, 2, 1) times pixel (0.25, 0.5,
        /// 0.1, 1) gives (0.5, 1, 0.2, 1).
        /// </summary>
        public Float4 Execute()
        {
            return value1 * D2D.GetInput(0);
        }

        /// <summary>
        /// Same entry point as the other shader's, typed to this struct.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MultiplyValueInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Multiplies two constant values.
    /// </summary>
    [AutoConstructor]
    [D2DInputCount(0)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct MultiplyValueValueShader : IValue1Value2Shader<MultiplyValueValueShader>
    {
        /// <summary>
        /// With no inputs, both operands live here and every pixel gets the same result.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;

        static MultiplyValueValueShader HlslTransform.IValue1Value2Shader<MultiplyValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new MultiplyValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<MultiplyValueValueShader>.CreateTransform(in MultiplyValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault<MultiplyValueValueShader>(in shader);
        }

        public Float4 Execute()
        {
            // Per-component product; for example (1, 0.5, 0, 1) times (0.5, 0.5, 0.5, 1) gives
            // (0.5, 0.25, 0, 1).
            return value1 * value2;
        }
    }
}
