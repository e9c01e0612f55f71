/*
 * Presentation choices: vsync on, vsync on without throttling, or vsync off with tearing.
 */
namespace PaintDotNet.Canvas;

internal enum CanvasPresentMode
{
    VSyncOn,

    VSyncOnUnthrottled,

    VSyncOffWithTearing,
}
