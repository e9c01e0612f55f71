// Stand-in for the Hlsl intrinsics of ComputeSharp that only a running GPU pixel shader can
// answer (screen-space derivatives need the neighbouring pixels of the same draw): on the CPU
// they throw, as the library does outside a shader.
namespace ComputeSharp;

public static partial class Hlsl
{
    public static float DerivativeOfDx(float x) => throw GpuOnly();
    public static Float4 DerivativeOfDx(Float4 x) => throw GpuOnly();
    public static Float4 DerivativeOfDxLowPrecision(Float4 x) => throw GpuOnly();
    public static Float4 DerivativeOfDxHighPrecision(Float4 x) => throw GpuOnly();
    public static float DerivativeOfDy(float x) => throw GpuOnly();
    public static Float4 DerivativeOfDy(Float4 x) => throw GpuOnly();
    public static Float4 DerivativeOfDyLowPrecision(Float4 x) => throw GpuOnly();
    public static Float4 DerivativeOfDyHighPrecision(Float4 x) => throw GpuOnly();
    public static float Fwidth(float x) => throw GpuOnly();
    public static Float4 Fwidth(Float4 x) => throw GpuOnly();

    internal static InvalidOperationException GpuOnly() =>
        new("This intrinsic runs only inside a pixel shader on the GPU (Direct2D).");
}
