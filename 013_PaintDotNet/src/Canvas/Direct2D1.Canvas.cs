// The namespace PaintDotNet.Direct2D1.Canvas, which BackgroundCanvasLayer.cs names in a using
// directive. None of the types that the project's code uses stands in it, so it is declared
// empty here for that directive to resolve.
namespace PaintDotNet.Direct2D1.Canvas
{
}
