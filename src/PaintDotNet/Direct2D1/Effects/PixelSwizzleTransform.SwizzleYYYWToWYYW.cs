/*
 * Defines three Direct2D pixel shaders that differ only in which input channel fills output X: Y,
 * Z or W. Each declares one simple input read with point filtering and trivial sampling. Each
 * takes its transform from PixelShaderTransforms.CreateDefault through an explicit IPixelShader
 * implementation. In Execute, each reads the pixel into a local before swizzling it. Input X never
 * reaches the output, and input Z reaches it only in SwizzleZYYWShader.
 */
using System.Diagnostics.CodeAnalysis;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Each shader builds output (X, Y, Z, W) from one input pixel. Green fills the last two color
    /// slots, and alpha always stays in W.
    /// </summary>
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        [SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Do not need to (current restrictions on shaders)")]
        internal readonly partial struct SwizzleYYYWShader : IPixelShader<SwizzleYYYWShader>
        {
            /// <summary>
            /// The CA1001 suppression on the struct quiets an analyzer rule only and has no effect
            /// at run time. CreateTransform itself is reachable only through
            /// IPixelShader&lt;SwizzleYYYWShader&gt;.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleYYYWShader>.CreateTransform(in SwizzleYYYWShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Reading the input once into a local and swizzling it yields the same value as
                // swizzling D2D.GetInput(0) directly.
                var source = D2D.GetInput(0);
                // Example: input (0.2, 0.5, 0.8, 1.0) gives (0.5, 0.5, 0.5, 1.0).
                return source.YYYW;
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        [SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Do not need to (current restrictions on shaders)")]
        internal readonly partial struct SwizzleZYYWShader : IPixelShader<SwizzleZYYWShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZYYWShader>.CreateTransform(in SwizzleZYYWShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Only this shader carries input blue into the output.
                var source = D2D.GetInput(0);
                // Blue goes first. Example: input (0.2, 0.5, 0.8, 1.0) gives (0.8, 0.5, 0.5, 1.0).
                return source.ZYYW;
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        [SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Do not need to (current restrictions on shaders)")]
        internal readonly partial struct SwizzleWYYWShader : IPixelShader<SwizzleWYYWShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWYYWShader>.CreateTransform(in SwizzleWYYWShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // W is read twice from the same local, so output X and W always match.
                var source = D2D.GetInput(0);
                // Alpha goes first and is also kept in W. Example: input (0.2, 0.5, 0.8, 0.6)
                // gives (0.6, 0.5, 0.5, 0.6).
                return source.WYYW;
            }
        }
    }
}
