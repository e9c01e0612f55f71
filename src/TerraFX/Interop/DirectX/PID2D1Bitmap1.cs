/*
 * Holds one ID2D1Bitmap1 pointer and converts it implicitly to that pointer, its listed base
 * interface pointers and void*, with no reference counting or null checks.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1Bitmap1
{
    private readonly unsafe ID2D1Bitmap1* p;

    /// <summary>
    /// Reads the pointer's own storage as the struct, which works because p is the sole field.
    /// </summary>
    public static unsafe implicit operator PID2D1Bitmap1(ID2D1Bitmap1* from) => *(PID2D1Bitmap1*)&from;

    public static unsafe implicit operator ID2D1Bitmap1*(PID2D1Bitmap1 value) => value.p;

    public static unsafe implicit operator ID2D1Bitmap*(PID2D1Bitmap1 value) => (ID2D1Bitmap*)value.p;

    public static unsafe implicit operator ID2D1Image*(PID2D1Bitmap1 value) => (ID2D1Image*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1Bitmap1 value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1Bitmap1 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1Bitmap1 value) => value.p;
}
