/*
 * Stack-only handle for an ID2D1BorderTransform pointer that converts implicitly to each pointer
 * type listed below; every conversion returns the stored address unchanged.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1BorderTransform
{
    /// <summary>
    /// As a ref struct, it cannot be boxed or stored in a class field.
    /// </summary>
    private readonly unsafe ID2D1BorderTransform* p;

    /// <summary>
    /// Works by reading the parameter's storage as the struct.
    /// </summary>
    public static unsafe implicit operator PID2D1BorderTransform(ID2D1BorderTransform* from) => *(PID2D1BorderTransform*)&from;

    public static unsafe implicit operator ID2D1BorderTransform*(PID2D1BorderTransform value) => value.p;

    public static unsafe implicit operator ID2D1ConcreteTransform*(PID2D1BorderTransform value) => (ID2D1ConcreteTransform*)value.p;

    public static unsafe implicit operator ID2D1TransformNode*(PID2D1BorderTransform value) => (ID2D1TransformNode*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1BorderTransform value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1BorderTransform value) => value.p;
}
