/*
 * Wraps an ID2D1Geometry pointer with implicit conversions to ID2D1Resource, IUnknown and void
 * pointers, each returning the stored address.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1Geometry
{
    private readonly unsafe ID2D1Geometry* p;

    /// <summary>
    /// No constructor or check: the argument's bytes become the struct's one field.
    /// </summary>
    public static unsafe implicit operator PID2D1Geometry(ID2D1Geometry* from) => *(PID2D1Geometry*)&from;

    public static unsafe implicit operator ID2D1Geometry*(PID2D1Geometry value) => value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1Geometry value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1Geometry value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1Geometry value) => value.p;
}
