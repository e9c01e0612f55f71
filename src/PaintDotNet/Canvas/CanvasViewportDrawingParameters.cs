using PaintDotNet.Rendering;

namespace PaintDotNet.Canvas;

internal readonly partial record struct CanvasViewportDrawingParameters(
    RectDouble ViewportBounds,
    RectInt32 MipLayerSourceRect,
    Vector2Double ScaleFactor,
    Vector2Double PostScaleTranslation,
    RectInt32 ViewportBlackBox);
