/*
 * Wraps an ID2D1DrawTransform pointer, exposing it implicitly as ID2D1Transform,
 * ID2D1TransformNode, IUnknown or void without changing the address.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1DrawTransform
{
    /// <summary>
    /// As a readonly ref struct, the wrapper cannot be boxed or kept in a class field.
    /// </summary>
    private readonly unsafe ID2D1DrawTransform* p;

    /// <summary>
    /// Null in gives null out.
    /// </summary>
    public static unsafe implicit operator PID2D1DrawTransform(ID2D1DrawTransform* from) => *(PID2D1DrawTransform*)&from;

    public static unsafe implicit operator ID2D1DrawTransform*(PID2D1DrawTransform value) => value.p;

    public static unsafe implicit operator ID2D1Transform*(PID2D1DrawTransform value) => (ID2D1Transform*)value.p;

    public static unsafe implicit operator ID2D1TransformNode*(PID2D1DrawTransform value) => (ID2D1TransformNode*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1DrawTransform value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1DrawTransform value) => value.p;
}
