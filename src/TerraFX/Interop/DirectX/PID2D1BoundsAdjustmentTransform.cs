/*
 * Wraps an ID2D1BoundsAdjustmentTransform pointer with implicit conversions back to it and to
 * ID2D1TransformNode, IUnknown and void pointers, none of which change the address or reference
 * count.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1BoundsAdjustmentTransform
{
    private readonly unsafe ID2D1BoundsAdjustmentTransform* p;

    /// <summary>
    /// Relies on the struct being exactly one pointer wide, so no constructor is needed.
    /// </summary>
    public static unsafe implicit operator PID2D1BoundsAdjustmentTransform(ID2D1BoundsAdjustmentTransform* from) => *(PID2D1BoundsAdjustmentTransform*)&from;

    public static unsafe implicit operator ID2D1BoundsAdjustmentTransform*(PID2D1BoundsAdjustmentTransform value) => value.p;

    public static unsafe implicit operator ID2D1TransformNode*(PID2D1BoundsAdjustmentTransform value) => (ID2D1TransformNode*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1BoundsAdjustmentTransform value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1BoundsAdjustmentTransform value) => value.p;
}
