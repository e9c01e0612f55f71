// Stand-in for ComputeSharp.D2D1's D2D intrinsics (see the project file): the inputs and the scene
// position exist only while Direct2D runs the shader on the GPU, so on the CPU these throw, as the
// library does outside a shader. Cond is a plain per-component select and computes.
namespace ComputeSharp.D2D1;

public static class D2D
{
    public static Float4 GetInput(int index) => throw Hlsl.GpuOnly();

    public static Float4 GetScenePosition() => throw Hlsl.GpuOnly();

    public static Float4 SampleInputAtOffset(int index, Float2 offset) => throw Hlsl.GpuOnly();

    public static Float4 SampleInputAtPosition(int index, Float2 position) => throw Hlsl.GpuOnly();

    /// <summary>Takes each component from <paramref name="whenTrue"/> where the mask is set, else from <paramref name="whenFalse"/>.</summary>
    public static Float4 Cond(Bool4 mask, Float4 whenTrue, Float4 whenFalse) => new(
        mask.X ? whenTrue.X : whenFalse.X,
        mask.Y ? whenTrue.Y : whenFalse.Y,
        mask.Z ? whenTrue.Z : whenFalse.Z,
        mask.W ? whenTrue.W : whenFalse.W);
}
