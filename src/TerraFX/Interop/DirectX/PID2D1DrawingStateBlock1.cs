/*
 * Converts an ID2D1DrawingStateBlock1 pointer implicitly to this wrapper and back, and to
 * ID2D1DrawingStateBlock, ID2D1Resource, IUnknown and void, all by casting the stored address.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1DrawingStateBlock1
{
    private readonly unsafe ID2D1DrawingStateBlock1* p;

    /// <summary>
    /// Reinterprets the parameter's storage as the struct, so no constructor is needed; p must stay
    /// the only field.
    /// </summary>
    public static unsafe implicit operator PID2D1DrawingStateBlock1(ID2D1DrawingStateBlock1* from) => *(PID2D1DrawingStateBlock1*)&from;

    public static unsafe implicit operator ID2D1DrawingStateBlock1*(PID2D1DrawingStateBlock1 value) => value.p;

    public static unsafe implicit operator ID2D1DrawingStateBlock*(PID2D1DrawingStateBlock1 value) => (ID2D1DrawingStateBlock*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1DrawingStateBlock1 value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1DrawingStateBlock1 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1DrawingStateBlock1 value) => value.p;
}
