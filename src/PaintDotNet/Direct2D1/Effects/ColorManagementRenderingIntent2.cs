/*
 * Rendering intent for color management; only Perceptual, value 0, is declared here.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_COLORMANAGEMENT_RENDERING_INTENT
    internal enum ColorManagementRenderingIntent2
    {
        Perceptual = 0
    }
}
