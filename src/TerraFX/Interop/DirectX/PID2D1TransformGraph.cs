/*
 * Holds an ID2D1TransformGraph pointer in a readonly ref struct so that a raw pointer and the
 * wrapper convert into each other. It also converts one way to IUnknown* and void*.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1TransformGraph
{
    private readonly unsafe ID2D1TransformGraph* p;

    public static unsafe implicit operator PID2D1TransformGraph(ID2D1TransformGraph* p) => *(PID2D1TransformGraph*)&p;

    public static unsafe implicit operator ID2D1TransformGraph*(PID2D1TransformGraph p) => p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1TransformGraph p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID2D1TransformGraph p) => p.p;
}
