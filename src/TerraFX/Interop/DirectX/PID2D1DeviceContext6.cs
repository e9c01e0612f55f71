/*
 * Wraps an ID2D1DeviceContext6 pointer so it passes implicitly as any device context from
 * ID2D1DeviceContext5 down to ID2D1DeviceContext, and as ID2D1RenderTarget, ID2D1Resource,
 * IUnknown or void. Every conversion returns the stored address unchanged; nothing is validated,
 * reference-counted or released.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1DeviceContext6
{
    /// <summary>
    /// Set only through the conversion below, so default(PID2D1DeviceContext6) holds null.
    /// </summary>
    private readonly unsafe ID2D1DeviceContext6* p;

    /// <summary>
    /// Reinterprets the parameter's storage as the struct instead of calling a constructor; this
    /// relies on p being its sole field.
    /// </summary>
    public static unsafe implicit operator PID2D1DeviceContext6(ID2D1DeviceContext6* from) => *(PID2D1DeviceContext6*)&from;

    public static unsafe implicit operator ID2D1DeviceContext6*(PID2D1DeviceContext6 value) => value.p;

    public static unsafe implicit operator ID2D1DeviceContext5*(PID2D1DeviceContext6 value) => (ID2D1DeviceContext5*)value.p;

    public static unsafe implicit operator ID2D1DeviceContext4*(PID2D1DeviceContext6 value) => (ID2D1DeviceContext4*)value.p;

    public static unsafe implicit operator ID2D1DeviceContext3*(PID2D1DeviceContext6 value) => (ID2D1DeviceContext3*)value.p;

    public static unsafe implicit operator ID2D1DeviceContext2*(PID2D1DeviceContext6 value) => (ID2D1DeviceContext2*)value.p;

    public static unsafe implicit operator ID2D1DeviceContext1*(PID2D1DeviceContext6 value) => (ID2D1DeviceContext1*)value.p;

    public static unsafe implicit operator ID2D1DeviceContext*(PID2D1DeviceContext6 value) => (ID2D1DeviceContext*)value.p;

    /// <summary>
    /// Same pointer value, relabeled; no interface query takes place.
    /// </summary>
    public static unsafe implicit operator ID2D1RenderTarget*(PID2D1DeviceContext6 value) => (ID2D1RenderTarget*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1DeviceContext6 value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1DeviceContext6 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1DeviceContext6 value) => value.p;
}
