/*
 * Wraps an ID2D1TransformedGeometry pointer and exposes it as each pointer type it lists: its own,
 * ID2D1Geometry*, ID2D1Resource*, IUnknown* and void*. Every conversion is a plain cast of the one
 * stored address, so a wrapper built from null yields null for every target.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1TransformedGeometry
{
    private readonly unsafe ID2D1TransformedGeometry* p;

    public static unsafe implicit operator PID2D1TransformedGeometry(ID2D1TransformedGeometry* p) => *(PID2D1TransformedGeometry*)&p;

    public static unsafe implicit operator ID2D1TransformedGeometry*(PID2D1TransformedGeometry p) => p.p;

    public static unsafe implicit operator ID2D1Geometry*(PID2D1TransformedGeometry p) => (ID2D1Geometry*)p.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1TransformedGeometry p) => (ID2D1Resource*)p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1TransformedGeometry p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID2D1TransformedGeometry p) => p.p;
}
