/*
 * Holds an ID2D1Device6 pointer and converts it implicitly to each earlier device interface from
 * ID2D1Device5 down to ID2D1Device, then to ID2D1Resource, IUnknown and void. Each conversion is a
 * bare cast of the same address, so no QueryInterface runs and the reference count is untouched.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1Device6
{
    /// <summary>
    /// The only field, which lets the pointer-to-struct reinterpretation below fill it.
    /// </summary>
    private readonly unsafe ID2D1Device6* p;

    public static unsafe implicit operator PID2D1Device6(ID2D1Device6* from) => *(PID2D1Device6*)&from;

    public static unsafe implicit operator ID2D1Device6*(PID2D1Device6 value) => value.p;

    public static unsafe implicit operator ID2D1Device5*(PID2D1Device6 value) => (ID2D1Device5*)value.p;

    public static unsafe implicit operator ID2D1Device4*(PID2D1Device6 value) => (ID2D1Device4*)value.p;

    public static unsafe implicit operator ID2D1Device3*(PID2D1Device6 value) => (ID2D1Device3*)value.p;

    public static unsafe implicit operator ID2D1Device2*(PID2D1Device6 value) => (ID2D1Device2*)value.p;

    public static unsafe implicit operator ID2D1Device1*(PID2D1Device6 value) => (ID2D1Device1*)value.p;

    public static unsafe implicit operator ID2D1Device*(PID2D1Device6 value) => (ID2D1Device*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1Device6 value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1Device6 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1Device6 value) => value.p;
}
