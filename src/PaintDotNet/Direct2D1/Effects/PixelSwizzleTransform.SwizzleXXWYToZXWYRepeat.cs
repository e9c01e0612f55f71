/*
 * Defines three Direct2D pixel shaders, built with ComputeSharp's D2D1 source generator, that each
 * assemble one output pixel from the input pixel at the same position. Input X goes to the second
 * slot, input W to the third and input Y to alpha. The shaders differ only in which channel fills
 * the first slot (X, Y or Z). Each declares one simple input, and Execute returns the swizzled
 * value directly.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Point filtering and trivial sampling mean each output pixel reads only the input pixel at its
/// own position, so channels are copied, never blended.
/// </summary>
internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(index: 0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXWYShader : IPixelShader<SwizzleXXWYShader>
    {
        public float4 Execute()
        {
            // Input (0.2, 0.4, 0.6, 0.8) gives (0.2, 0.2, 0.8, 0.4); z is dropped.
            return D2D.GetInput(0).XXWY;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(index: 0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXWYShader : IPixelShader<SwizzleYXWYShader>
    {
        /// <summary>
        /// Explicit interface implementation, so CreateTransform is reachable only through
        /// IPixelShader&lt;SwizzleYXWYShader&gt;; it hands the shader to
        /// PixelShaderTransforms.CreateDefault for its transform.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXWYShader>.CreateTransform(in SwizzleYXWYShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            // Input (0.2, 0.4, 0.6, 0.8) gives (0.4, 0.2, 0.8, 0.4); z is dropped.
            return D2D.GetInput(0).YXWY;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(index: 0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXWYShader : IPixelShader<SwizzleZXWYShader>
    {
        /// <summary>
        /// Same transform source as SwizzleYXWYShader; only Execute differs.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXWYShader>.CreateTransform(in SwizzleZXWYShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            // Input (0.2, 0.4, 0.6, 0.8) gives (0.6, 0.2, 0.8, 0.4).
            return D2D.GetInput(0).ZXWY;
        }
    }
}
