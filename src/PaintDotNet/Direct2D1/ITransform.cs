using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1Transform"/>.
/// </summary>
[NativeInterface<ID2D1Transform>]
[CustomImplementationAllowed]
[PreferDerivedInterface<IDrawTransform>]
[PreferDerivedInterface<IComputeTransform>]
[PreferDerivedInterface<ISourceTransform>]
public interface ITransform
    : ITransformNode
{
    // Must be implemented
    void MapInputRectsToOutputRect(
        ReadOnlySpan<RectInt32> inputRects,
        ReadOnlySpan<RectInt32> inputOpaqueSubRects,
        out RectInt32 outputRect,
        out RectInt32 outputOpaqueSubRect);

    // Must be implemented
    void MapInvalidRect(
        int inputIndex,
        RectInt32 invalidInputRect,
        out RectInt32 invalidOutputRect);

    // Must be implemented
    void MapOutputRectToInputRects(
        RectInt32 outputRect,
        Span<RectInt32> inputRects);
}
