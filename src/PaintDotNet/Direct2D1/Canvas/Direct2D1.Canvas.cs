namespace PaintDotNet.Direct2D1.Canvas
{
    // Named in a using directive of BackgroundCanvasLayer, which uses none of its types.
}
