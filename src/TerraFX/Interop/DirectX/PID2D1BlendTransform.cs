/*
 * Lets an ID2D1BlendTransform pointer flow implicitly into parameters typed as its
 * concrete-transform, transform-node, IUnknown or void pointer forms; the wrapper owns nothing.
 */
namespace TerraFX.Interop.DirectX;

public readonly ref struct PID2D1BlendTransform
{
    private readonly unsafe ID2D1BlendTransform* p;

    /// <summary>
    /// A null input stays null through every conversion.
    /// </summary>
    public static unsafe implicit operator PID2D1BlendTransform(ID2D1BlendTransform* from) => *(PID2D1BlendTransform*)&from;

    public static unsafe implicit operator ID2D1BlendTransform*(PID2D1BlendTransform value) => value.p;

    /// <summary>
    /// Same address, no QueryInterface: the cast only relabels the pointer type.
    /// </summary>
    public static unsafe implicit operator ID2D1ConcreteTransform*(PID2D1BlendTransform value) => (ID2D1ConcreteTransform*)value.p;

    public static unsafe implicit operator ID2D1TransformNode*(PID2D1BlendTransform value) => (ID2D1TransformNode*)value.p;

    public static unsafe implicit operator TerraFX.Interop.Windows.IUnknown*(PID2D1BlendTransform value) => (TerraFX.Interop.Windows.IUnknown*)value.p;

    public static unsafe implicit operator void*(PID2D1BlendTransform value) => value.p;
}
