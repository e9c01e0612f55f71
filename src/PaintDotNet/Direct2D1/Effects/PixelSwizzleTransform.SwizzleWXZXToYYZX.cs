/*
 * Defines three Direct2D pixel shaders, built with ComputeSharp, that each read one input pixel
 * and return its four channels in a new order: WXZX, XYZX or YYZX. Each shader declares a single
 * simple input with point filtering and trivial sampling, and builds its transform through the
 * shared default factory in PixelShaderTransforms. The WXZX and XYZX shaders also expose stdcall
 * unmanaged entry points that create the Direct2D effect and return an HRESULT.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.PixelShaders;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ComputeSharp.D2D1.D2D;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXZXShader
        : IPixelShader<SwizzleWXZXShader>
    {
        /// <inheritdoc/>
        public Float4 Execute() => GetInput(0).WXZX;

        /// <inheritdoc/>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXZXShader>.CreateTransform(
            in SwizzleWXZXShader shader)
        {
            // The input is marked simple and uses point filtering, so each output pixel comes from
            // the input pixel at the same position; for (x, y, z, w) = (0.1, 0.2, 0.3, 0.4),
            // Execute returns (0.4, 0.1, 0.3, 0.1).
            return PixelShaderTransforms.CreateDefault<SwizzleWXZXShader>(in shader);
        }

        /// <summary>
        /// Create a swizzle effect
        /// </summary>
        /// <param name="effectImpl">Effect created.</param>
        /// <returns>HRESULT representing success or failure.</returns>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateWXZXEffect(void** effectImpl) =>
            D2D1PixelShaderEffect.CreateEffectUnsafe<PixelSwizzleTransform.SwizzleWXZXShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYZXShader
        : IPixelShader<SwizzleXYZXShader>
    {
        /// <inheritdoc/>
        public Float4 Execute() => GetInput(0).XYZX;

        /// <inheritdoc/>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYZXShader>.CreateTransform(
            in SwizzleXYZXShader shader)
        {
            // Uses the same default transform; Execute keeps the first three channels and copies X
            // into the fourth, so (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.3, 0.1).
            return PixelShaderTransforms.CreateDefault<SwizzleXYZXShader>(in shader);
        }

        /// <summary>
        /// Create a swizzle effect
        /// </summary>
        /// <param name="effectImpl">Effect created.</param>
        /// <returns>HRESULT representing success or failure.</returns>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateXYZXEffect(void** effectImpl) =>
            D2D1PixelShaderEffect.CreateEffectUnsafe<PixelSwizzleTransform.SwizzleXYZXShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYZXShader
        : IPixelShader<SwizzleYYZXShader>
    {
        /// <inheritdoc/>
        public Float4 Execute() => GetInput(0).YYZX;

        /// <inheritdoc/>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYZXShader>.CreateTransform(
            in SwizzleYYZXShader shader)
        {
            // Uses the default transform again; Execute copies Y into the first two channels and X
            // into the fourth, turning (0.1, 0.2, 0.3, 0.4) into (0.2, 0.2, 0.3, 0.1).
            return PixelShaderTransforms.CreateDefault<SwizzleYYZXShader>(in shader);
        }
    }
}
