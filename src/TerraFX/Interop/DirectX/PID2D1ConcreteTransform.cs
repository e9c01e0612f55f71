/*
 * Wraps an ID2D1ConcreteTransform pointer with implicit conversions to ID2D1TransformNode,
 * IUnknown and void pointers, plus back to itself, all by plain casts.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1ConcreteTransform
{
    private readonly unsafe ID2D1ConcreteTransform* p;

    /// <summary>
    /// Works because the struct is laid out as one pointer; adding a field would break this
    /// reinterpretation.
    /// </summary>
    public static unsafe implicit operator PID2D1ConcreteTransform(ID2D1ConcreteTransform* from) => *(PID2D1ConcreteTransform*)&from;

    public static unsafe implicit operator ID2D1ConcreteTransform*(PID2D1ConcreteTransform value) => value.p;

    public static unsafe implicit operator ID2D1TransformNode*(PID2D1ConcreteTransform value) => (ID2D1TransformNode*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1ConcreteTransform value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1ConcreteTransform value) => value.p;
}
