/*
 * Lets an ID2D1ComputeInfo pointer be used implicitly as an ID2D1RenderInfo, IUnknown or void
 * pointer; each conversion yields the stored address untouched.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1ComputeInfo
{
    private readonly unsafe ID2D1ComputeInfo* p;

    /// <summary>
    /// Reinterprets the argument as the single-field struct, so null stays null.
    /// </summary>
    public static unsafe implicit operator PID2D1ComputeInfo(ID2D1ComputeInfo* from) => *(PID2D1ComputeInfo*)&from;

    public static unsafe implicit operator ID2D1ComputeInfo*(PID2D1ComputeInfo value) => value.p;

    public static unsafe implicit operator ID2D1RenderInfo*(PID2D1ComputeInfo value) => (ID2D1RenderInfo*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1ComputeInfo value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1ComputeInfo value) => value.p;
}
