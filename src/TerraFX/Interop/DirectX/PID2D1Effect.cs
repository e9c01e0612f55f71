/*
 * Wraps an ID2D1Effect pointer with implicit conversions to ID2D1Properties, IUnknown and void;
 * none adjust the reference count.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1Effect
{
    private readonly unsafe ID2D1Effect* p;

    /// <summary>
    /// Reads the pointer's bytes as the one-field struct; a null input stays null.
    /// </summary>
    public static unsafe implicit operator PID2D1Effect(ID2D1Effect* from) => *(PID2D1Effect*)&from;

    public static unsafe implicit operator ID2D1Effect*(PID2D1Effect value) => value.p;

    public static unsafe implicit operator ID2D1Properties*(PID2D1Effect value) => (ID2D1Properties*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1Effect value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1Effect value) => value.p;
}
