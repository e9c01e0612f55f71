/*
 * Defines two nested pixel-shader structs for the cross-product function: one built from two
 * constant float4 values with no image inputs, and one for a constant value and a source input,
 * shown here only by its factory. Each factory passes its shader type to
 * D2D1PixelShaderEffect.CreateEffectUnsafe to create the effect object.
 */
namespace PaintDotNet.Direct2D1.Effects;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    // partial shader for value1,float4 and value2,float4
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CrossValueValueShader(Float4 value1, Float4 value2)
        : IValue1Value2Shader<CrossValueValueShader>
    {
        static CrossValueValueShader IValue1Value2Shader<CrossValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            // Lets generic code build the shader through the interface from the two values.
            return new(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<CrossValueValueShader>.CreateTransform(in CrossValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 v1 = value1;
            // Only the xyz parts enter the cross product and w is set to 0, so (1,0,0,5) and
            // (0,1,0,7) give (0,0,1,0).
            return new Float4(Hlsl.Cross(v1.XYZ, value2.XYZ), 0);
        }

        /// <summary>
        /// Native code calls this as a stdcall function pointer and gets back the status code from
        /// CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateCrossValueValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<CrossValueValueShader>(effectImpl);
        }
    }

    // partial shader for value1,float4 and source
    internal readonly partial struct CrossValueInputShader
        : IValue1Shader<CrossValueInputShader>
    {
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateCrossValueInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<CrossValueInputShader>(effectImpl);
        }
    }
}
