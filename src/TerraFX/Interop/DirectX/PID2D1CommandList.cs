/*
 * Wraps an ID2D1CommandList pointer so it can be handed to APIs that take an image, resource,
 * IUnknown or void pointer, without explicit casts.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1CommandList
{
    private readonly unsafe ID2D1CommandList* p;

    public static unsafe implicit operator PID2D1CommandList(ID2D1CommandList* from) => *(PID2D1CommandList*)&from;

    public static unsafe implicit operator ID2D1CommandList*(PID2D1CommandList value) => value.p;

    /// <summary>
    /// A plain pointer cast, not QueryInterface; the reference count is left alone.
    /// </summary>
    public static unsafe implicit operator ID2D1Image*(PID2D1CommandList value) => (ID2D1Image*)value.p;

    public static unsafe implicit operator ID2D1Resource*(PID2D1CommandList value) => (ID2D1Resource*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1CommandList value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1CommandList value) => value.p;
}
