// Stand-in for ComputeSharp (see the project file): a Bool4 used as the condition of a shader's
// conditional expression. HLSL selects per component there; the CPU stand-in selects the whole
// vector, taking the condition as true when it holds on every component.
namespace ComputeSharp;

public partial struct Bool4
{
    public static implicit operator bool(Bool4 x) => Hlsl.All(x);
}
