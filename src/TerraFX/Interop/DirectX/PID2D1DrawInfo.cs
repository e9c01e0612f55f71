/*
 * Gives an ID2D1DrawInfo pointer implicit conversions to ID2D1RenderInfo, IUnknown and void
 * pointers, each returning the same address with no reference counting.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1DrawInfo
{
    private readonly unsafe ID2D1DrawInfo* p;

    /// <summary>
    /// Reads the argument's bytes as the one-field struct.
    /// </summary>
    public static unsafe implicit operator PID2D1DrawInfo(ID2D1DrawInfo* from) => *(PID2D1DrawInfo*)&from;

    public static unsafe implicit operator ID2D1DrawInfo*(PID2D1DrawInfo value) => value.p;

    public static unsafe implicit operator ID2D1RenderInfo*(PID2D1DrawInfo value) => (ID2D1RenderInfo*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1DrawInfo value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1DrawInfo value) => value.p;
}
