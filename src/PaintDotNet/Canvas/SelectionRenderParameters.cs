namespace PaintDotNet.Canvas;

/// <summary>
/// The settings the selection's masks were rendered with: one dashed outline mask is made for each
/// frame of the outline's animation, so the canvas images keep one dashed outline image per frame.
/// </summary>
internal sealed record SelectionRenderParameters(
    int OutlineAnimationFrameCount);
