/*
 * Gives an ID2D1Brush pointer implicit conversions to the resource, IUnknown and void pointer
 * types; the pointer is neither validated nor AddRef'd.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1Brush
{
    private readonly unsafe ID2D1Brush* p;

    /// <summary>
    /// Reinterprets the argument's bytes as the one-field struct.
    /// </summary>
    public static unsafe implicit operator PID2D1Brush(ID2D1Brush* from) => *(PID2D1Brush*)&from;

    public static unsafe implicit operator ID2D1Brush*(PID2D1Brush value) => value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1Brush value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1Brush value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1Brush value) => value.p;
}
