/*
 * Wraps an ID2D1BitmapBrush1 pointer so it can be passed wherever a brush, resource, IUnknown or
 * void pointer is expected, without calling AddRef or Release.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1BitmapBrush1
{
    private readonly unsafe ID2D1BitmapBrush1* p;

    /// <summary>
    /// Copies the pointer bits into the struct by reinterpreting the parameter's address, since the
    /// readonly field has no constructor to set it.
    /// </summary>
    public static unsafe implicit operator PID2D1BitmapBrush1(ID2D1BitmapBrush1* from) => *(PID2D1BitmapBrush1*)&from;

    public static unsafe implicit operator ID2D1BitmapBrush1*(PID2D1BitmapBrush1 value) => value.p;

    public static unsafe implicit operator ID2D1BitmapBrush*(PID2D1BitmapBrush1 value) => (ID2D1BitmapBrush*)value.p;

    public static unsafe implicit operator ID2D1Brush*(PID2D1BitmapBrush1 value) => (ID2D1Brush*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1BitmapBrush1 value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1BitmapBrush1 value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1BitmapBrush1 value) => value.p;
}
