/*
 * Wraps an ID2D1Factory7 pointer with implicit conversions to every earlier factory interface from
 * ID2D1Factory6 down to ID2D1Factory, then IUnknown and void. Each is a cast of the same address,
 * so calls through the narrower types reuse one object and no reference count changes.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1Factory7
{
    /// <summary>
    /// Sole field; the reinterpreting conversion below fills it in place of a constructor.
    /// </summary>
    private readonly unsafe ID2D1Factory7* p;

    /// <summary>
    /// Null stays null.
    /// </summary>
    public static unsafe implicit operator PID2D1Factory7(ID2D1Factory7* from) => *(PID2D1Factory7*)&from;

    public static unsafe implicit operator ID2D1Factory7*(PID2D1Factory7 value) => value.p;

    public static unsafe implicit operator ID2D1Factory6*(PID2D1Factory7 value) => (ID2D1Factory6*)value.p;

    public static unsafe implicit operator ID2D1Factory5*(PID2D1Factory7 value) => (ID2D1Factory5*)value.p;

    public static unsafe implicit operator ID2D1Factory4*(PID2D1Factory7 value) => (ID2D1Factory4*)value.p;

    public static unsafe implicit operator ID2D1Factory3*(PID2D1Factory7 value) => (ID2D1Factory3*)value.p;

    public static unsafe implicit operator ID2D1Factory2*(PID2D1Factory7 value) => (ID2D1Factory2*)value.p;

    public static unsafe implicit operator ID2D1Factory1*(PID2D1Factory7 value) => (ID2D1Factory1*)value.p;

    public static unsafe implicit operator ID2D1Factory*(PID2D1Factory7 value) => (ID2D1Factory*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1Factory7 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1Factory7 value) => value.p;
}
