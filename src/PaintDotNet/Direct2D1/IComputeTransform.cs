/*
 * Custom compute transforms implement this: they receive compute info to configure their shader
 * and report how many thread groups cover an output rectangle.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1ComputeTransform>]
[CustomImplementationAllowed]
public interface IComputeTransform
    : ITransform
{
    void SetComputeInfo(IComputeInfo computeInfo);
    Vector3Int32 CalculateThreadgroups(RectInt32 outputRect);
}
