/*
 * Direct2D pixel shaders that evaluate HLSL faceforward for each pixel, taking some of its three
 * arguments from constant Float4 fields and the rest from the single image input. The static
 * Create methods build a shader from its constants through the interface that matches which
 * arguments are constant. CreateTransform wraps the shader in the default pixel-shader transform.
 * The unmanaged CreateEffect entry points let Direct2D create an effect of a given shader type.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.Direct2D1.PixelShaders;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslTernaryFunctionTransform
    : HlslTransform
{
    // float4 value1;
    // float4 faceforward(float4 value1, float4 input0, float4 input1)
    internal readonly partial struct FaceForwardValueInputInputShader
        : IValue1Shader<FaceForwardValueInputInputShader>
    {
        /// <summary>
        /// Native stdcall entry point that Direct2D can call to create the effect; it passes back
        /// the int status from CreateEffectUnsafe unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<FaceForwardValueInputInputShader>(effectImpl);
        }
    }

    // float4 value1;
    // float4 value3;
    // float4 faceforward(float4 value1, float4 input0, float4 value3)
    [AutoConstructor]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)] // imageInput
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct FaceForwardValueInputValueShader
        : IValue1Value3Shader<FaceForwardValueInputValueShader>
    {
        /// <summary>
        /// The vector that faceforward returns, either as it is or negated.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// Passed as faceforward's third argument, which decides the sign together with the pixel.
        /// </summary>
        private readonly Float4 value3;

        static FaceForwardValueInputValueShader IValue1Value3Shader<FaceForwardValueInputValueShader>.Create(Float4 value1, Float4 value3) => new(value1, value3);

        static IPixelShaderTransformImpl IPixelShader<FaceForwardValueInputValueShader>.CreateTransform(in FaceForwardValueInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Input 0 is a simple input with point filtering, so this is the input's own pixel
            // value at the current position.
            var imageInput = D2D.GetInput(0);
            // Returns value1 or its negation depending on the sign of dot(imageInput, value3); for
            // example, a pixel of (1,0,0,0) with value3 = (-1,0,0,0) gives a dot of -1, so value1
            // comes back unchanged.
            return Hlsl.FaceForward(value1, imageInput, value3);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<FaceForwardValueInputValueShader>(effectImpl);
        }
    }

    // float4 value1;
    // float4 value2;
    // float4 faceforward(float4 value1, float4 value2, float4 input0)
    [AutoConstructor]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)] // imageInput
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct FaceForwardValueValueInputShader
        : IValue1Value2Shader<FaceForwardValueValueInputShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static FaceForwardValueValueInputShader IValue1Value2Shader<FaceForwardValueValueInputShader>.Create(Float4 value1, Float4 value2) => new(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<FaceForwardValueValueInputShader>.CreateTransform(in FaceForwardValueValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            var imageInput = D2D.GetInput(0);
            // Here the pixel is the third argument, so the sign of dot(value2, pixel) decides,
            // pixel by pixel, whether value1 is flipped.
            return Hlsl.FaceForward(value1, value2, imageInput);
        }
    }
}
