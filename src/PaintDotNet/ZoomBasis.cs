/*
 * Zoom either fits the window or uses a scale factor.
 */
namespace PaintDotNet;

internal enum ZoomBasis
{
    FitToWindow,
    ScaleFactor
}
