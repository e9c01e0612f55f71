/*
 * Holds the compile options and shader profile shared by ComputeSharp Direct2D pixel shaders.
 */
using ComputeSharp.D2D1;

namespace PaintDotNet
{
    internal static class ComputeSharpDefaults
    {
        /// <summary>
        /// Four flags are combined with bitwise OR: optimization level 3, warnings treated as
        /// errors, row-major matrix packing, and linking.
        /// </summary>
        public const D2D1CompileOptions CompileOptions = ComputeSharp.D2D1.D2D1CompileOptions.OptimizationLevel3 | ComputeSharp.D2D1.D2D1CompileOptions.WarningsAreErrors | ComputeSharp.D2D1.D2D1CompileOptions.PackMatrixRowMajor | ComputeSharp.D2D1.D2D1CompileOptions.EnableLinking;
        public const D2D1ShaderProfile ShaderProfile = ComputeSharp.D2D1.D2D1ShaderProfile.PixelShader50;
    }
}
