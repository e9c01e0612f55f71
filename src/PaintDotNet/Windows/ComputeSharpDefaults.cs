/*
 * Shared constants for compiling D2D1 pixel shaders with ComputeSharp: the shader model 4.1
 * profile, linear types, row-major matrix packing, optimization level 3, and warnings treated as
 * errors.
 */
using ComputeSharp.D2D1;

namespace PaintDotNet.Windows
{
    internal static class ComputeSharpDefaults
    {
        public const D2D1ShaderProfile ShaderProfile = D2D1ShaderProfile.PixelShader41;

        public const D2D1CompileOptions CompileOptions =
            D2D1CompileOptions.EnableLinearTypes |
            D2D1CompileOptions.PackMatrixRowMajor |
            D2D1CompileOptions.OptimizationLevel3 |
            D2D1CompileOptions.WarningsAreErrors;
    }
}
