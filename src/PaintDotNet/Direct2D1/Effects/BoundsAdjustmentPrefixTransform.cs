using System;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Base class for an <see cref="IDrawTransform"/> that has a <see cref="IBoundsAdjustmentTransform"/> prefix.
/// </summary>
/// <remarks>
/// <para>
/// When Paint.NET tells Direct2D to "draw foo," foo is often rendered to a temporary image first and then
/// masked with an arbitrary non-rectangular layer that might have been drawn on the screen. This is called a
/// double buffer.
/// </para>
/// <para>
/// Say foo is a long rectangle oriented horizontally, and the stencil layer is oriented vertically. Instead
/// of allocating the bounds of  the stencil layer, this base class will instead optimize that to the visible
/// intersection between the shapes. This optimization is a big deal because it can make even something like
/// <see cref="GaussianBlurEffect"/> extremely fast. It avoids spending a significant amount of time allocating
/// and clearing temporary images and doing unnecessary effect node setup.
/// </para>
/// <para>
/// This class's <see cref="MapInputRectToBoundsAdjustmentOutputRect"/> method can be overridden to further
/// restrict the rectangle. Effects like Gaussian blur, which can cause pixels to bleed in from outside of
/// the stencil layer's bounds, make use of this to restrict the bounds yet allow pixels from outside the
/// temporary image allocation to bleed in.
/// </para>
/// </remarks>
internal partial class BoundsAdjustmentPrefixTransform
    : Direct2DFactoryStaplee,
      IDrawTransform
{
    /// <summary>
    /// Must be set before rect mapping runs. MapInputRectsToOutputRect throws while it is null.
    /// </summary>
    private IBoundsAdjustmentTransform? boundsAdjustmentTransform;

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref boundsAdjustmentTransform, disposing);
        base.Dispose(disposing);
    }

    int ITransformNode.InputCount => 1;

    void IDrawTransform.SetDrawInfo(IDrawInfo drawInfo)
    {
    }

    /// <summary>
    /// Passes the input bounds through unchanged, but as a side effect pushes the restricted
    /// rectangle into the bounds adjustment transform.
    /// </summary>
    void ITransform.MapInputRectsToOutputRect(ReadOnlySpan<RectInt32> inputRects, ReadOnlySpan<RectInt32> inputOpaqueSubRects, out RectInt32 outputRect, out RectInt32 outputOpaqueSubRect)
    {
        if (boundsAdjustmentTransform is null)
        {
            throw new InvalidOperationException("The bounds adjustment transform was not set");
        }

        // InputCount is 1, so only index 0 exists.
        outputRect = inputRects[0];
        outputOpaqueSubRect = inputOpaqueSubRects[0];
        MapInputRectToBoundsAdjustmentOutputRect(inputRects[0], out var boundsAdjustmentRect);
        boundsAdjustmentTransform.OutputRect = boundsAdjustmentRect;
    }

    /// <summary>
    /// By default there is no restriction. Overrides may shrink the rectangle while the output
    /// bounds stay the full input rect.
    /// </summary>
    protected virtual void MapInputRectToBoundsAdjustmentOutputRect(RectInt32 inputRect, out RectInt32 outputRect)
    {
        outputRect = inputRect;
    }

    /// <summary>
    /// The mapping is the identity, so the requested output region is exactly the input region
    /// needed.
    /// </summary>
    void ITransform.MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
    {
        inputRects[0] = outputRect;
    }

    void ITransform.MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
    {
        invalidOutputRect = invalidInputRect;
    }
}
