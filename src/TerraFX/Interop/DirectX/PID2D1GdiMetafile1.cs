/*
 * Converts an ID2D1GdiMetafile1 pointer implicitly to this wrapper and onward to ID2D1GdiMetafile,
 * ID2D1Resource, IUnknown or void, keeping the same address each time.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1GdiMetafile1
{
    private readonly unsafe ID2D1GdiMetafile1* p;

    /// <summary>
    /// Reads the pointer's storage as the struct, which requires p to be its only field.
    /// </summary>
    public static unsafe implicit operator PID2D1GdiMetafile1(ID2D1GdiMetafile1* from) => *(PID2D1GdiMetafile1*)&from;

    public static unsafe implicit operator ID2D1GdiMetafile1*(PID2D1GdiMetafile1 value) => value.p;

    public static unsafe implicit operator ID2D1GdiMetafile*(PID2D1GdiMetafile1 value) => (ID2D1GdiMetafile*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1GdiMetafile1 value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1GdiMetafile1 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1GdiMetafile1 value) => value.p;
}
