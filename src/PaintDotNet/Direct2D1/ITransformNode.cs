/*
 * Minimal node of a transform graph that exposes only its input count; the derived interfaces
 * named in the attributes add behavior, and callers may implement it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1TransformNode"/>.
/// </summary>
[CustomImplementationAllowed]
[NativeInterface<ID2D1TransformNode>]
[PreferDerivedInterface<ITransform>]
[PreferDerivedInterface<IBoundsAdjustmentTransform>]
[PreferDerivedInterface<IConcreteTransform>]
[PreferDerivedInterface<IOffsetTransform>]
public interface ITransformNode
    : IObjectRef
{
    int InputCount { get; }
}
