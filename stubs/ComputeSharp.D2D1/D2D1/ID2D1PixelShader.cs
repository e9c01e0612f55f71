// Stand-in for ComputeSharp.D2D1's ID2D1PixelShader (see the project file).
namespace ComputeSharp.D2D1;

/// <summary>A Direct2D pixel shader: Execute gives the colour of one output pixel.</summary>
public interface ID2D1PixelShader
{
    Float4 Execute();
}
