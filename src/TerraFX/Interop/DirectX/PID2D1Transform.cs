/*
 * Stack-only wrapper for an ID2D1Transform pointer. Besides converting back to its own pointer, it
 * converts implicitly to ID2D1TransformNode*, IUnknown* and void*, each by reusing the same
 * address with no AddRef or Release.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1Transform
{
    private readonly unsafe ID2D1Transform* p;

    public static unsafe implicit operator PID2D1Transform(ID2D1Transform* p) => *(PID2D1Transform*)&p;

    public static unsafe implicit operator ID2D1Transform*(PID2D1Transform p) => p.p;

    public static unsafe implicit operator ID2D1TransformNode*(PID2D1Transform p) => (ID2D1TransformNode*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1Transform p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID2D1Transform p) => p.p;
}
