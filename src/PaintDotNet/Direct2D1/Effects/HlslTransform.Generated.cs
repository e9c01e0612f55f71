/*
 * Evaluates HLSL faceforward per pixel as Direct2D pixel shaders, each struct choosing which of
 * the three operands come from effect inputs and which are constants held in fields. Operand order
 * follows the struct name: n, then i, then ng. Generic HlslTransform code builds a struct through
 * its static Create factory, and CreateTransform supplies the default pixel shader transform.
 * Inputs are declared simple with point filtering, so each output pixel reads only the same pixel
 * of each input, without interpolation.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Extensions;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Windows;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;
using System.Runtime.Versioning;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1_PROPERTY;
using static TerraFX.Interop.Windows.Windows;
namespace PaintDotNet.Direct2D1.Effects;
internal sealed partial class HlslTernaryFunctionTransform : HlslTransform
{
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FaceForwardInputValueInputShader : HlslTransform.IValue2Shader<FaceForwardInputValueInputShader>, IPixelShader<FaceForwardInputValueInputShader>
    {
        /// <summary>
        /// Incident vector i, the same for every pixel; its four components, alpha included, enter
        /// the dot product.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// Static interface factory, so generic code can construct the shader from the constant
        /// without knowing its constructor.
        /// </summary>
        static FaceForwardInputValueInputShader HlslTransform.IValue2Shader<FaceForwardInputValueInputShader>.Create(Float4 value2) => new FaceForwardInputValueInputShader(value2);

        static IPixelShaderTransformImpl IPixelShader<FaceForwardInputValueInputShader>.CreateTransform(in FaceForwardInputValueInputShader shader) => PixelShaderTransforms.CreateDefault<FaceForwardInputValueInputShader>(in shader);

        /// <summary>
        /// Input 0 is n and input 1 is ng. For example, n=(1,0,0,0), i=(1,0,0,0), ng=(1,0,0,0)
        /// gives dot(i, ng)=1, which is positive, so the output is -n=(-1,0,0,0).
        /// </summary>
        public Float4 Execute() => Hlsl.FaceForward(D2D.GetInput(0), value2, D2D.GetInput(1));

        /// <summary>
        /// Entry point Direct2D calls through a stdcall function pointer to create the effect; it
        /// writes the effect pointer and returns an HRESULT.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<FaceForwardInputValueInputShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FaceForwardInputValueValueShader : HlslTransform.IValue2Value3Shader<FaceForwardInputValueValueShader>, IPixelShader<FaceForwardInputValueValueShader>
    {
        /// <summary>
        /// Constant i operand.
        /// </summary>
        private readonly Float4 value2;
        /// <summary>
        /// Constant ng operand, so the facing test gives the same sign at every pixel.
        /// </summary>
        private readonly Float4 value3;

        static FaceForwardInputValueValueShader HlslTransform.IValue2Value3Shader<FaceForwardInputValueValueShader>.Create(Float4 value2, Float4 value3) => new FaceForwardInputValueValueShader(value2, value3);

        static IPixelShaderTransformImpl IPixelShader<FaceForwardInputValueValueShader>.CreateTransform(in FaceForwardInputValueValueShader shader) => PixelShaderTransforms.CreateDefault<FaceForwardInputValueValueShader>(in shader);

        /// <summary>
        /// Only n varies per pixel, so the output is each input pixel either kept or negated as a
        /// whole.
        /// </summary>
        public Float4 Execute() => Hlsl.FaceForward(D2D.GetInput(0), value2, value3);

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<FaceForwardInputValueValueShader>(effectImpl);
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FaceForwardValueInputInputShader : HlslTransform.IValue1Shader<FaceForwardValueInputInputShader>, IPixelShader<FaceForwardValueInputInputShader>
    {
        /// <summary>
        /// Constant n operand.
        /// </summary>
        private readonly Float4 value1;

        static FaceForwardValueInputInputShader HlslTransform.IValue1Shader<FaceForwardValueInputInputShader>.Create(Float4 value1) => new FaceForwardValueInputInputShader(value1);

        static IPixelShaderTransformImpl IPixelShader<FaceForwardValueInputInputShader>.CreateTransform(in FaceForwardValueInputInputShader shader) => PixelShaderTransforms.CreateDefault<FaceForwardValueInputInputShader>(in shader);

        /// <summary>
        /// Every output pixel is value1 or its negation, depending on the sign of dot(input 0,
        /// input 1) at that pixel.
        /// </summary>
        public Float4 Execute() => Hlsl.FaceForward(value1, D2D.GetInput(0), D2D.GetInput(1));
    }
}
