/*
 * Defines Direct2D pixel shaders that reorder the channels of a single input image, along with
 * native-callable factory functions that build a Direct2D effect from each shader type. Each
 * shader's Execute reads the input pixel at the output position and returns a swizzled Float4.
 * Each factory passes its shader type to D2D1PixelShaderEffect.CreateEffectUnsafe, which writes
 * the created effect through the pointer argument.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleYZXXShader
        : IPixelShader<SwizzleYZXXShader>
    {
        /// <summary>
        /// Supplies the library's default transform for this shader instead of a custom one.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYZXXShader>.CreateTransform(
            in SwizzleYZXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <inheritdoc/>
        public Float4 Execute()
        {
            // Example: input (0.1, 0.2, 0.3, 0.4) yields (0.2, 0.3, 0.1, 0.1), so alpha takes the
            // first channel's value.
            return D2D.GetInput(0).YZXX;
        }

        /// <summary>
        /// Called from native code with the stdcall convention; the int returned is the status code
        /// from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateYZXXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZXXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleZZXXShader
        : IPixelShader<SwizzleZZXXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZXXShader>.CreateTransform(
            in SwizzleZZXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <inheritdoc/>
        public Float4 Execute()
        {
            // Example: input (0.1, 0.2, 0.3, 0.4) yields (0.3, 0.3, 0.1, 0.1).
            return D2D.GetInput(0).ZZXX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateZZXXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZXXShader>(effectImpl);
        }
    }

    internal readonly partial struct SwizzleXZXXShader
        : IPixelShader<SwizzleXZXXShader>
    {
        /// <summary>
        /// Native stdcall entry point that builds the effect for SwizzleXZXXShader, in the same way
        /// as the other factories.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateXZXXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZXXShader>(effectImpl);
        }
    }
}
