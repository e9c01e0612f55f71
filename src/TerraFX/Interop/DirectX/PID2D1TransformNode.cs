/*
 * Same single-pointer wrapper for ID2D1TransformNode: implicit conversions to and from the typed
 * pointer, plus outward ones to IUnknown* or void*, all returning the stored address unchanged.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1TransformNode
{
    private readonly unsafe ID2D1TransformNode* p;

    public static unsafe implicit operator PID2D1TransformNode(ID2D1TransformNode* p) => *(PID2D1TransformNode*)&p;

    public static unsafe implicit operator ID2D1TransformNode*(PID2D1TransformNode p) => p.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1TransformNode p) => (TerraFX.Interop.Windows.IUnknown*)p.p;

    public static unsafe implicit operator void*(PID2D1TransformNode p) => p.p;
}
