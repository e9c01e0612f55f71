// Stand-in for ComputeSharp.D2D1's resource textures (see the project file): lookup tables that
// Direct2D binds to a shader on the GPU; their texels are read only there.
namespace ComputeSharp.D2D1;

public readonly struct D2D1ResourceTexture1D<T>
    where T : unmanaged
{
    public int Width => throw Hlsl.GpuOnly();

    public T this[int x] => throw Hlsl.GpuOnly();

    public T Sample(float u) => throw Hlsl.GpuOnly();
}

public readonly struct D2D1ResourceTexture2D<T>
    where T : unmanaged
{
    public int Width => throw Hlsl.GpuOnly();

    public int Height => throw Hlsl.GpuOnly();

    public T this[Int2 xy] => throw Hlsl.GpuOnly();

    public T Sample(Float2 uv) => throw Hlsl.GpuOnly();
}
