/*
 * Defines Direct2D pixel shaders that evaluate HLSL faceforward. The value shader takes no input
 * images, so every output pixel is the same Float4 computed from three constants. Each shader
 * exposes an unmanaged stdcall factory that native code can call to create the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ComputeSharp.Hlsl;
using TSelf = PaintDotNet.Direct2D1.Effects.HlslTernaryFunctionTransform;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslTernaryFunctionTransform
        : HlslTransform
    {
        internal readonly partial struct FaceForwardValueValueInputShader
            : IPixelShader<FaceForwardValueValueInputShader>, IValue1Value2Shader<FaceForwardValueValueInputShader>
        {
            /// <summary>
            /// Native code calls this through a function pointer; it writes the new effect through
            /// effectImpl and returns the int status from CreateEffectUnsafe.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
            internal static unsafe int CreateInputShaderEffect(void** effectImpl) =>
                D2D1PixelShaderEffect.CreateEffectUnsafe<FaceForwardValueValueInputShader>(effectImpl);
        }

        [D2DInputCount(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct FaceForwardValueValueValueShader
            : IPixelShader<FaceForwardValueValueValueShader>, IValue1Value2Value3Shader<FaceForwardValueValueValueShader>
        {
            /// <summary>
            /// Lets generic code build the shader through the interface, passing the three
            /// constants in order into value1, value2 and value3.
            /// </summary>
            static FaceForwardValueValueValueShader IValue1Value2Value3Shader<FaceForwardValueValueValueShader>.Create(
                Float4 value1, Float4 value2, Float4 value3) => new FaceForwardValueValueValueShader(value1, value2, value3);

            static IPixelShaderTransformImpl IPixelShader<FaceForwardValueValueValueShader>.CreateTransform(in FaceForwardValueValueValueShader shader) =>
                PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// In faceforward terms, value1 is the vector that may be negated, and value2 and
            /// value3 decide the sign.
            /// </summary>
            private readonly Float4 value1;
            private readonly Float4 value2;
            private readonly Float4 value3;

            [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
            internal static unsafe int CreateValueShaderEffect(void** effectImpl) =>
                D2D1PixelShaderEffect.CreateEffectUnsafe<FaceForwardValueValueValueShader>(effectImpl);

            /// <summary>
            /// Returns value1 when dot(value2, value3) is below zero, otherwise -value1; for
            /// example, value2 (0,0,-1,0) and value3 (0,0,1,0) give a dot of -1, so value1 is kept.
            /// </summary>
            public Float4 Execute() => FaceForward(value1, value2, value3);
        }
    }
}
